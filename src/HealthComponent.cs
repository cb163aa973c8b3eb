using UnityEngine;
using UnityAtoms.BaseAtoms;

public class HealthComponent : MonoBehaviour
{
    public IntVariable HealthVariable;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// Health is not clamped, so it can drop below zero, and a negative amount heals instead.
    /// </summary>
    public void DealDamage(int amount)
    {
        HealthVariable.Value -= amount;
    }
    
    public void RestoreHealth(int amount)
    {
        HealthVariable.Value += amount;
    }
    
    
}
