using UnityEngine;

public class StateObject : Entity, ISaveState //Subclase de tipo Entity.
{
    public virtual void LoadState() //cada State debe contar con el método LoadState
    {

    }
    /// <summary>
    /// Returns null unless overridden. Subclasses override both methods to save and restore.
    /// </summary>
    public virtual string GetState() //cada State debe contar con el método GetState
    {
        return null;
    }
}
