/*
 * Holds one language asset as a CA3D_LANGUAGE with a name and a font id, mirrored into the engine
 * through MainWindow.EVNEBEX.UpdateLanguage_CA3D keyed by Index. The font id is registered with
 * ReferenceChecker, so deleting or renumbering a font can reset or rewrite it.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Language:Asset,IReferenceChecker
    {
        public CA3D_LANGUAGE language;
        public Language(int i,string k,int f)
        {
            language = new CA3D_LANGUAGE();
            Index = i;
            Name = k;
            Icon = @"..\Image\LanguageDoc.png";
            AssetType = ResourceType.Language;
            language.font = f;
            language.name = k;
            // Passes -1 and ignores the engine's return value, so Index stays the i given by the
            // caller.
            MainWindow.EVNEBEX.UpdateLanguage_CA3D(-1,language);
            CheckReference();
        }
        public void Update(string k,int f)
        {
            Name = k;
            // Name and language.name are set together so the asset name and the engine name match;
            // SetClass restores the same pairing from the struct.
            language.name = k;
            language.font = f;
            MainWindow.EVNEBEX.UpdateLanguage_CA3D(Index,language);
            CheckReference();
            AddToSaveList();
        }
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetLanguage_CA3D(Index, language);
            return language;
        }
        public override object GetClassWithoutUpdate()
        {
            return  language;
        }
        public override void SetClass(Source.TagClass obj)
        {
            language = Source.Utils.Clone<CA3D_LANGUAGE>(obj.Main as CA3D_LANGUAGE);
            Name = language.name;
            MainWindow.EVNEBEX.UpdateLanguage_CA3D(Index,language);
            AddToSaveList();
        }
        public void CheckReference()
        {
            // UpdateReferences and RefrenceDeleting use "font" as a field name through reflection,
            // so it must stay equal to the CA3D_LANGUAGE field.
            ReferenceChecker.AddProperty(this, new Property(0, "font", "Font", ""), ResourceType.Font, language.font,-1);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            // Zeroes font and pushes, then zeroes the field named by the usage and pushes again.
            // Since "font" is the only registered property, both writes reach the same field.
            language.font = 0;
            MainWindow.EVNEBEX.UpdateLanguage_CA3D(Index, language);
            language.GetType().GetField(usage.Property.Name).SetValue(language, 0);
            MainWindow.EVNEBEX.UpdateLanguage_CA3D(Index, language);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            language =obj as CA3D_LANGUAGE;
            MainWindow.EVNEBEX.UpdateLanguage_CA3D(Index, language);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, System.Collections.Generic.List<UsageReference> reference)
        {
            References = reference;
            language = obj as CA3D_LANGUAGE;
            // Each usage sets its named field to the referenced object's index, followed by a
            // single engine update.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference usage in References)
                    language.GetType().GetField(usage.Property.Name).SetValue(language, usage.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateLanguage_CA3D(Index, language);
        }
    }
}
