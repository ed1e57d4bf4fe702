/*
 * Static helpers for the visual tree and for cloning. FindParent climbs from an element to its
 * nearest ancestor of a given type, which the block controls use to reach their DesignerItem and
 * FlowChartCtrl. FindVisualChildren lists matching descendants in depth-first order, and that
 * order fixes the connector indices the controls rely on. DeepCopy and XamlClone make copies by
 * round-tripping through a binary or a XAML stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace FlowChart.Source
{
    public static class Utils
    {

        /// <summary>
        /// The start object itself counts, so an element already of type T returns itself; a
        /// non-DependencyObject or a missing ancestor yields null.
        /// </summary>
        public static T FindParent<T>(this object obj) where T : DependencyObject
        {
            DependencyObject parentDependencyObject = obj as DependencyObject;

            while (!(parentDependencyObject is T))
            {
                if (parentDependencyObject == null)
                {
                    return default(T);
                }

                parentDependencyObject = VisualTreeHelper.GetParent(parentDependencyObject);
            }

            if (parentDependencyObject is T)
            {
                return parentDependencyObject as T;
            }

            return default(T);
        }

        /// <summary>
        /// Lazy pre-order walk: each child is yielded before its own descendants, so a matching
        /// parent comes ahead of nested matches; a null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }


        //https://stackoverflow.com/questions/78536/deep-cloning-objects
        public static T DeepCopy<T>(T other)
        {
            // Every object in the graph must be marked Serializable, as the save and data classes
            // are; the Clone context state tells serialization callbacks that this is a copy.
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Context = new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.Clone);
                formatter.Serialize(ms, other);
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }






        /// <summary>
        /// Clones an Object via Serialization by XamlWriter &amp; XamlReader.  
        /// </summary> 
        /// <typeparam name="T">the type of the object to clone</typeparam> 
        /// <returns>the cloned object.</returns> 
        public static T XamlClone<T>(this T original) where T : class
        {
            if (original == null) return null;

            object clone = null;

            using (MemoryStream memStream = new MemoryStream())
            {
                // The clone holds only what XamlWriter writes out; if the loaded object is not a
                // T, the result is null.
                XamlWriter.Save(original, memStream);
                memStream.Seek(0, SeekOrigin.Begin);
                clone = XamlReader.Load(memStream);
            }

            return clone as T;
        }
    }
}
