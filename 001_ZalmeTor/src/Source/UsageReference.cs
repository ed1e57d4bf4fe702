/*
 * Pairs an asset with one of its Property values to record a usage. The constructor takes the
 * asset first, then the property.
 */
using ZalmeTor.Model;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeTor.Source
{
    [Serializable]
    public class UsageReference
    {
        public Property Property { get; set; }
        public Asset Object { get; set; }
        public UsageReference(Asset obj, Property prop)
        {
            Object = obj;
            Property = prop;
        }

    }
}
