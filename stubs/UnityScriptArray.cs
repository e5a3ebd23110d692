// Stand-in for UnityScript's Array (UnityScript.Lang.Array): only what src/ calls.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();

        public void Push(object item) => items.Add(item);

        /// <summary>The items as a typed array, such as GameObject[].</summary>
        public System.Array ToBuiltin(Type type)
        {
            var array = System.Array.CreateInstance(type, items.Count);
            for (var i = 0; i < items.Count; i++)
                array.SetValue(items[i], i);
            return array;
        }
    }
}
