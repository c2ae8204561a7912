/*
 * Registry asset of UI element prefabs, loaded from Resources by the name UIElementList and cached
 * in a static field. FindElement returns the stored prefab for a type, and CreateElement
 * instantiates a copy of that prefab. Both static helpers need the asset in a Resources folder;
 * while it is missing, Elements stays null and the load is tried again on each access.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

namespace CyveTix.Game.UI
{
    [Serializable]
    [CreateAssetMenu(fileName = "UIElementList", menuName = "UIElementList", order = 1)]
    public class UIElementList : ScriptableObject
    {
        private static UIElementList elements = null;
        public static UIElementList Elements
        {
            get
            {
                if (elements == null)
                {
                    try
                    {
                        elements = Resources.Load<UIElementList>("UIElementList");
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("Failed to load economy settings: " + ex.Message);
                    }
                }
                return elements;
            }
        }

        [Header("Included UI Elements")]
        [SerializeField] private List<UIElement> mElements = new List<UIElement>();
            
        private UIElement Find(Type type)
        {
            foreach (var element in mElements)
            {
                // Compares exact runtime types, so a subclass prefab is not found by asking for
                // its base type, and the first matching entry wins.
                if (element.GetType() == type)
                    return element;
            }
            return null;
        } 

        private T Create<T>() where T : UIElement
        {
            UIElement element = Find(typeof(T));
            if (element != null)
            {
                // Instantiate returns a clone of the listed prefab; when no prefab of that type is
                // listed the result is null.
                return (T)Instantiate(element);
            }
            return null;
        }

        public static T FindElement<T>() where T : UIElement
        {
            // Hands back the prefab asset itself, not a copy.
            return (T)UIElementList.Elements.Find(typeof(T));
        }

        public static T CreateElement<T>() where T : UIElement
        {
            return UIElementList.Elements.Create<T>();
        }


    }
}
