using UnityEngine;

/// <summary>
/// A spoken line; index is not read by the shown code.
/// </summary>
public class Talk : MonoBehaviour
{
    public string talk;
    public int index;
   
}
