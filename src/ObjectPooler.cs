using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Pool;

/// <summary>
/// Pools decals and particles by name. A capped number stay active, and the oldest is recycled when
/// the cap is reached.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public Dictionary<string, ObjectPool<GameObject>> pools;

    [Header("Decals")]
    [SerializeField]
    private GameObject decal;
    [SerializeField]
    private GameObject bloodSplatterDecal;
    [SerializeField]
    private GameObject bloodSplashDecal;

    [Header("Particles")]
    [SerializeField]
    private GameObject shotgunPart;
    [SerializeField]
    private GameObject explosionPart;

    // Collections checks for you if the object being added back to it is already inside, thus resolving any errors  
    [SerializeField]
    public ObjectPool<GameObject> decal_pool;
    [SerializeField]
    public ObjectPool<GameObject> bloodSplatterDecal_pool;
    [SerializeField]
    public ObjectPool<GameObject> bloodSplashDecal_pool;
    [SerializeField]
    public ObjectPool<GameObject> shotgunPart_pool;
    [SerializeField]
    public ObjectPool<GameObject> explosionPart_pool;

    [SerializeField]
    private Queue<GameObject> decalQueue;
    [SerializeField]
    private Queue<GameObject> bloodSplatterDecal_queue;
    [SerializeField]
    private Queue<GameObject> bloodSplashDecal_queue;
    [SerializeField]
    private Queue<GameObject> shotgunPart_queue;
    [SerializeField]
    private Queue<GameObject> explosionPart_queue;

    void Awake()
    {
        // Create the queues
        decalQueue = new Queue<GameObject>();
        bloodSplatterDecal_queue = new Queue<GameObject>();
        bloodSplashDecal_queue = new Queue<GameObject>();
        shotgunPart_queue = new Queue<GameObject>();
        explosionPart_queue = new Queue<GameObject>();

        // Create the object pools for the different types of decals and particles, so we can reuse them instead of creating new ones every time we need them.
        // The maximum number of objects in each pool can be changed based on how many decals and particles you expect to be active at the same time.
        decal_pool = new ObjectPool<GameObject>(() => { return CreatePooledDecal(decal); }, GetDecalFromPool, OnReturnDecalToPool, OnDestroyObject, true, 10, 50);
        // Only decal_pool checks for double release. The other pools skip that check, so releasing
        // one object twice puts it in the pool twice.
        bloodSplatterDecal_pool = new ObjectPool<GameObject>(() => { return CreatePooledDecal(bloodSplatterDecal); }, GetBloodSplatterDecalFromPool, OnReturnDecalToPool, OnDestroyObject, false, 10, 50);
        bloodSplashDecal_pool = new ObjectPool<GameObject>(() => { return CreatePooledDecal(bloodSplashDecal); }, GetBloodSplashDecalFromPool, OnReturnDecalToPool, OnDestroyObject, false, 10, 50);
        // Shotgun particles prewarm 24 but recycle once 12 are active. Each shotgun blast can take
        // several at once.
        shotgunPart_pool = new ObjectPool<GameObject>(() => { return CreatePooledParticle(shotgunPart); }, GetShotgunParticleFromPool, OnReturnParticleToPool, OnDestroyParticle, false, 24, 48);
        explosionPart_pool = new ObjectPool<GameObject>(() => { return CreatePooledParticle(explosionPart); }, GetExplosionParticleFromPool, OnReturnParticleToPool, OnDestroyParticle, false, 10, 50);

        // Create the dictionary of pools, so we can reference them by name when we want to get an object from them.
        pools = new Dictionary<string, ObjectPool<GameObject>>()
        {
            { "decal_pool", decal_pool },
            { "bloodSplatterDecal_pool", bloodSplatterDecal_pool },
            { "bloodSplashDecal_pool", bloodSplashDecal_pool },
            { "shotgunPart_pool", shotgunPart_pool },
            { "explosionPart_pool", explosionPart_pool }
        };
    }

    #region Decals
    private GameObject CreatePooledDecal(GameObject go)
    {
        GameObject pooledObject = Instantiate(go);
        pooledObject.gameObject.SetActive(false);
        return pooledObject;
    }


    private void GetDecalFromPool(GameObject instance)
    {
        instance.gameObject.SetActive(true);

        // If the pool is at maximum capacity, we want to remove the oldest decal from the pool to make room for the new one.
        if (decal_pool.CountActive >= 40)
        {
            // The queue is ordered by when each decal was taken from the pool. Dequeue gives the
            // oldest. A decal released elsewhere stays queued and can be released again here. One
            // destroyed with its surface is replaced by a new decal, so the pool never hands it out.
            GameObject oldest = decalQueue.Dequeue();
            decal_pool.Release(oldest != null ? oldest : CreatePooledDecal(decal));
        }
        decalQueue.Enqueue(instance.gameObject);
    }

    private void GetBloodSplatterDecalFromPool(GameObject instance)
    {
        instance.gameObject.SetActive(true);
        // If the pool is at maximum capacity, we want to remove the oldest decal from the pool to make room for the new one.
        if (bloodSplatterDecal_pool.CountActive >= 40)
        {
            GameObject oldest = bloodSplatterDecal_queue.Dequeue();
            bloodSplatterDecal_pool.Release(oldest != null ? oldest : CreatePooledDecal(bloodSplatterDecal));
        }
        bloodSplatterDecal_queue.Enqueue(instance.gameObject);
    }

    private void GetBloodSplashDecalFromPool(GameObject instance)
    {
        instance.gameObject.SetActive(true);
        // If the pool is at maximum capacity, we want to remove the oldest decal from the pool to make room for the new one.
        if (bloodSplashDecal_pool.CountActive >= 40)
        {
            GameObject oldest = bloodSplashDecal_queue.Dequeue();
            bloodSplashDecal_pool.Release(oldest != null ? oldest : CreatePooledDecal(bloodSplashDecal));
        }
        bloodSplashDecal_queue.Enqueue(instance.gameObject);
    }

    /// <summary>
    /// The null check covers decals whose object was destroyed together with the surface they were
    /// parented to.
    /// </summary>
    private void OnReturnDecalToPool(GameObject instance)
    {
        if (instance != null)
        {
            // Reset the parent of the decal to null (so it's not a child of the object it was spawned on anymore)
            instance.gameObject.transform.SetParent(null);

            instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called when a pool is over its maximum of 50 on release, or when the pool is cleared.
    /// </summary>
    private void OnDestroyObject(GameObject instance)
    {
        Destroy(instance.gameObject);
    }
    #endregion

    #region Particles
    private GameObject CreatePooledParticle(GameObject part)
    {
        GameObject pooledObject = Instantiate(part);
        pooledObject.gameObject.SetActive(false);
        return pooledObject;
    }

    private void GetShotgunParticleFromPool(GameObject pt)
    {
        pt.gameObject.SetActive(true);
        // If the pool is at maximum capacity, we want to remove the oldest particle from the pool to make room for the new one.
        if (shotgunPart_pool.CountActive >= 12)
        {
            GameObject oldest = shotgunPart_queue.Dequeue();
            shotgunPart_pool.Release(oldest);

        }
        shotgunPart_queue.Enqueue(pt.gameObject);

        // Play must be called every time, because a reused particle object does not replay when it
        // is reactivated.
        pt.GetComponent<ParticleSystem>().Play();
    }

    private void GetExplosionParticleFromPool(GameObject pt)
    {
        pt.gameObject.SetActive(true);
        // If the pool is at maximum capacity, we want to remove the oldest particle from the pool to make room for the new one.
        if (explosionPart_pool.CountActive >= 12)
        {
            GameObject oldest = explosionPart_queue.Dequeue();
            explosionPart_pool.Release(oldest);

        }
        explosionPart_queue.Enqueue(pt.gameObject);

        pt.GetComponent<ParticleSystem>().Play();
    }

    private void OnReturnParticleToPool(GameObject pt)
    {
        // Deactivating stops any running particle effect. The object keeps its last position until
        // it is taken again.
        pt.gameObject.SetActive(false);

    }

    private void OnDestroyParticle(GameObject pt)
    {
        Destroy(pt.gameObject);
    }
    #endregion
}
