/*
 * Holds shader source text and gives the engine a copy stripped of carriage returns and precision
 * qualifiers. The constructor and Load send it with -1 to add a new engine shader, while Update
 * and SetClass send it to the existing Index.
 */
using System;
using System.Collections.Generic;

using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable()]
    public class Shader : Asset, IReferenceChecker
    {
        public string Code;

        public Shader(int i,string n, string c)
        {
            Index = i;
            Name = n;
            Code = c;
            AssetType = ResourceType.Shader;
            Icon = "..\\Image\\ShaderDoc.png";

            MainWindow.EVNEBEX.UpdateShader_CA3D(-1, GetCodeWithoutKeyword());
        }
        public void Update()
        {
            MainWindow.EVNEBEX.UpdateShader_CA3D(Index, GetCodeWithoutKeyword());
            AddToSaveList();
        }
        public void Load()
        {
            MainWindow.EVNEBEX.UpdateShader_CA3D(-1, GetCodeWithoutKeyword());
        }

        #region Memory
        public override object GetClass() { return Code; }
        public override object GetClassWithoutUpdate() { return Code; }
        public override void SetClass(TagClass obj)
        {
            Code = obj.Main.ToString();
            MainWindow.EVNEBEX.UpdateShader_CA3D(Index, GetCodeWithoutKeyword());

            AddToSaveList();
        }
        public string GetCodeWithoutKeyword()
        {
            // Only qualifiers followed by a space are removed; for example "highp vec4 c;\r\n"
            // becomes "vec4 c;\n". A null or empty Code is returned as it is.
            if(!string.IsNullOrEmpty(Code))
                return Code.Replace("\r", "").Replace("lowp ", "").Replace("mediump ","").Replace("highp ", "");
            return Code;
        }
        #endregion

        #region ReferenceChecker
        public void CheckReference()
        {
        }
        public void RefrenceDeleting(UsageReference reference)
        {
        }
        #endregion

        #region ContentComparer
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            // Unlike SetClass, this only replaces Code and sends nothing to the engine.
            Code = obj as string;
        }
        #endregion
    }
}
