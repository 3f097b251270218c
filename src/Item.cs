/*
 * Data for a catchable item: number, sprite, and reaction text.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public int ItemIndex;
    public Sprite itemImage;
    public string itemReaction;
}
