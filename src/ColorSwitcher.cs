using UnityEngine;

/// <summary>
/// Sets the material colour to _color0 while Space is held, otherwise _color1, every frame.
/// </summary>
public class ColorSwitcher : MonoBehaviour
{
    [SerializeField] private Material _material;
    [SerializeField] private Color _color0;
    [SerializeField] private Color _color1;

    private int _colorID;
    // Start is called before the first frame update
    void Start()
    {
        // Cached property ID avoids a string lookup on each SetColor.
        _colorID = Shader.PropertyToID("_Color");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            _material.SetColor(_colorID, _color0);
        }
        else
        {
            _material.SetColor(_colorID, _color1);
        }

    }
}
