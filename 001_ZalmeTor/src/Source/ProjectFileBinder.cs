using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace ZalmeTor.Source
{
    /// <summary>
    /// Lets a project or reference file name only the types that the editor writes into it: the
    /// editor's, the engine wrapper's and the flow chart's own types, enums, primitive values,
    /// strings, Guids, Hashtables, lists and dictionaries of these, and the interfaces that their
    /// fields are declared as. Any other type stops the read.
    /// </summary>
    public class ProjectFileBinder : SerializationBinder
    {
        static readonly Assembly[] Assemblies = { typeof(ProjectFileBinder).Assembly, typeof(CA3DCLR.CA3D_LEVEL).Assembly,
            typeof(FlowChart.Controls.CommandData).Assembly };
        static readonly Type[] Collections = { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>),
            EqualityComparer<string>.Default.GetType().GetGenericTypeDefinition() };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !Allowed(type))
                throw new SerializationException("The file holds a type that the editor does not write: " + typeName);
            return type;
        }

        static bool Allowed(Type type)
        {
            if (type.IsArray) return Allowed(type.GetElementType());
            if (type.IsInterface || type.IsEnum || type.IsPrimitive) return true;
            if (type.IsGenericType)
                return Collections.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(Allowed);
            return Assemblies.Contains(type.Assembly) || type == typeof(string) ||
                   type == typeof(Guid) || type == typeof(object) || type == typeof(Hashtable);
        }
    }
}
