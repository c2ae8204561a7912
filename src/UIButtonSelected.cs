using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIButtonSelected : MonoBehaviour, IPointerEnterHandler
{
    public bool SelectOnAwake;
    public Image[] imageList;

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    void Awake()
    {
        // Hides every highlight image at startup; a null entry in imageList throws here.
        foreach (var next in imageList)
        {
            next.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


}
