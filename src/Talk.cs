using UnityEngine;

/// <summary>
/// A spoken line; no script reads index.
/// </summary>
public class Talk : MonoBehaviour
{
    public string talk;
    public int index;
   
}
