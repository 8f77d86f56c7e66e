using UnityEngine;

/// <summary>
/// ScriptableObject motion template. The objects in use come from its Pool and are reset from the
/// start values in OnGet.
/// </summary>
public abstract class Movement : ScriptableObject, IPoolable
{
    [SerializeField] protected FloatVariable startSpeed;
    [SerializeField] protected FloatVariable startDirection;

    protected float currentSpeed;
    protected float currentDirection;

    private Movement source;

    protected abstract Pool<Movement> Pool
    {
        get;
    }

    public abstract void Move(Transform t);

    public virtual void OnGet()
    {
        currentDirection = startDirection.Value;
        currentSpeed = startSpeed.Value;
    }

    public virtual void OnPut()
    {

    }

    public Movement GetInstance()
    {
        Movement instance = Pool.Get();
        instance.source = this;
        return instance;
    }

    /// <summary>
    /// Returns this object to the pool of the asset it was cloned from. It must not be used again
    /// until Get hands it out.
    /// </summary>
    public void OnDeactivate()
    {
        source.Pool.Put(this);
    }
}
