// Stand-in for the engine's Animator: records the parameters set, the states played and the
// triggers fired, and echoes the triggers and each change of a bool or integer (no clip runs;
// animation events are the host's part, through Host.Send).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] readonly List<string> triggers = new List<string>();
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Engine.Echo("anim", this.name + ": " + name);
        }
        public void SetBool(string name, bool value) => SetEchoed(name, value, value ? 1 : 0);
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => SetEchoed(name, value, value);
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void Play(string stateName) => statePlayed = stateName;
        void SetEchoed(string name, object value, int shown)
        {
            // A parameter starts false or 0.
            bool changed = parameters.TryGetValue(name, out object old) ? !old.Equals(value) : shown != 0;
            parameters[name] = value;
            if (changed) Engine.Echo("anim", this.name + ": " + name + " = " + shown);
        }
        T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default;

        /// <summary>Stand-in only: the triggers fired so far, in order.</summary>
        public IReadOnlyList<string> triggersFired => triggers;
        /// <summary>Stand-in only: the state last started by Play, or null.</summary>
        [field: NonSerialized] public string statePlayed { get; private set; }
    }
}
