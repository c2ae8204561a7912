/*
 * Gives index-based access to the text and colour of an array of TextMeshPro labels, and shows or
 * hides the whole list through its GameObject.
 */
using TMPro;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public TextMeshProUGUI[] textMeshes;

    public bool Active
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive( value );
        }
    }

    /// <summary>
    /// Indices outside the array are silently ignored, so callers get no error for a bad index.
    /// </summary>
    public void SetText( int index, string value )
    {
        if (index >= 0 && index < textMeshes.Length)
        {
            textMeshes[ index ].text = value;
        }
    }

    /// <summary>
    /// Out-of-range indices return an empty string, just as GetColor returns white for them.
    /// </summary>
    public string GetText( int index )
    {
        return (index >= 0 && index < textMeshes.Length) ? textMeshes[ index ].text : "";
    }

    public void SetColor( int index, Color color )
    {
        if (index >= 0 && index < textMeshes.Length)
        {
            textMeshes[ index ].color = color;
        }
    }

    public Color GetColor( int index )
    {
        return (index >= 0 && index < textMeshes.Length) ? textMeshes[ index ].color : Color.white;
    }
}
