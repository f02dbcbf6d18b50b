// Stand-in for the render pipeline core (UnityEngine.Rendering): volumes, their profiles, components
// and parameters, the pipeline asset setting and the stencil compare functions. Recording only:
// values set are kept and can be read back; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Rendering
{
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }

    public abstract class RenderPipelineAsset : ScriptableObject { }

    public static class GraphicsSettings
    {
        /// <summary>The pipeline asset in use; the host sets it through defaultRenderPipeline.</summary>
        public static RenderPipelineAsset currentRenderPipeline => defaultRenderPipeline;
        /// <summary>
        /// currentRenderPipeline gives only this value here. In Unity, a render pipeline asset set
        /// on the active quality level takes its place when present.
        /// </summary>
        public static RenderPipelineAsset defaultRenderPipeline { get; set; }

#pragma warning disable CA2255 // the stand-ins are the host's own code
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => StandIn.Host.Reset_ += () => defaultRenderPipeline = null;
    }

    /// <summary>Applies a profile of volume components to the cameras (here: holds it).</summary>
    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile { get; set; }
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault(c => c.GetType() == typeof(T));
            return component != null;
        }

        /// <summary>Adds a component of the type, as the inspector does; overrides sets every parameter's override.</summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent
        {
            if (components.Any(c => c.GetType() == typeof(T)))
                throw new InvalidOperationException("Component already exists in the volume");
            // Unity also names the new component after its type and hides it from the inspector
            // and hierarchy. The stub sets neither, so the component's name and flags keep their
            // defaults.
            T component = CreateInstance<T>();
            foreach (VolumeParameter p in component.Parameters()) p.overrideState = overrides;
            components.Add(component);
            return component;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;

        internal IEnumerable<VolumeParameter> Parameters()
            => GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => typeof(VolumeParameter).IsAssignableFrom(f.FieldType)).Select(f => (VolumeParameter)f.GetValue(this))
                .Where(p => p != null);
    }

    public abstract class VolumeParameter
    {
        protected bool m_OverrideState;
        public virtual bool overrideState { get => m_OverrideState; set => m_OverrideState = value; }
        public T GetValue<T>() => ((VolumeParameter<T>)this).value;
    }

    public class VolumeParameter<T> : VolumeParameter
    {
        protected T m_Value;
        public virtual T value { get => m_Value; set => m_Value = value; }
        public VolumeParameter(T value = default, bool overrideState = false) { m_Value = value; m_OverrideState = overrideState; }
    }

    public class IntParameter : VolumeParameter<int> { public IntParameter(int value, bool overrideState = false) : base(value, overrideState) { } }
    public class FloatParameter : VolumeParameter<float> { public FloatParameter(float value, bool overrideState = false) : base(value, overrideState) { } }
    public class ColorParameter : VolumeParameter<Color> { public ColorParameter(Color value, bool overrideState = false) : base(value, overrideState) { } }

    public class MinFloatParameter : FloatParameter
    {
        public float min;
        public MinFloatParameter(float value, float min, bool overrideState = false) : base(value, overrideState) { this.min = min; }
        public override float value { get => m_Value; set => m_Value = Mathf.Max(value, min); }
    }

    public class ClampedFloatParameter : FloatParameter
    {
        public float min, max;
        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState) { this.min = min; this.max = max; }
        public override float value { get => m_Value; set => m_Value = Mathf.Clamp(value, min, max); }
    }
}
