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
        foreach (var next in imageList)
        {
            next.gameObject.SetActive(true);
        }
    }

    void Awake()
    {
        // Shows every highlight image at startup when SelectOnAwake is set, else hides them; a null
        // entry in imageList throws here.
        foreach (var next in imageList)
        {
            next.gameObject.SetActive(SelectOnAwake);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


}
