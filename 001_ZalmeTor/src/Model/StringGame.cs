/*
 * Manages one game string whose text is a set of substrings, one per language index; they are
 * stored in the engine and read back into gstrig on demand. Adding or changing a substring sends a
 * CA3D_SUBSTRING through ChangeGameSubString, and then CheckReference ties that substring's
 * language index to the language assets. The static substr carries the substring just built by
 * AddGString or Update into CheckReference, so those steps must stay paired. Only language index 0
 * changes the displayed name.
 */
using CA3DCLR;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class StringGame:Asset,Source.IReferenceChecker
    {
        public CA3D_GAMESTRING gstrig;
        /// <summary>
        /// Shared by every StringGame instance. It stays null until some instance calls AddGString
        /// or Update, and CheckReference reads it.
        /// </summary>
        static CA3D_SUBSTRING substr;
        public StringGame(int idx,string n,bool _lock=false)
        {
            Index = idx;
            Lock = _lock;
            Icon = @"..\Image\StringDoc.png";
            AssetType = Source.ResourceType.GameString;
            Name = n;
            gstrig = new CA3D_GAMESTRING();
            // Index comes from idx; the engine call contributes no value here.
            MainWindow.EVNEBEX.AddGameString_CA3D();
        }
        public List<string> GetStringList()
        {
            List<string> list = new List<string>();
            MainWindow.EVNEBEX.GetGameString_CA3D(Index,gstrig);
            // Refreshes gstrig first, so the list follows the engine's substrings rather than the
            // cached ones.
            foreach(CA3D_SUBSTRING sb in gstrig.substring)
                list.Add(sb.gstring);
            return list;
        }
        void SetName(int lidx,string str)
        {
            if(lidx==0)
            {
                // A locked string with empty text falls back to Name "DEFAULT". Otherwise
                // DisplayName gets at most 15 characters, with newlines turned into spaces:
                // "Hi\nthere" becomes "Hi there", and a 20-character string becomes its first 15
                // characters plus "...". A string of exactly 15 characters also gets "..."
                // appended.
                if(Lock && str=="")Name="DEFAULT";
                else
                {
                    if(str.Length<15)DisplayName=str.Substring(0,str.Length).Replace('\n',' ');
                    else DisplayName = str.Substring(0, 15).Replace('\n', ' ') + "...";
                }
                App.MainWin.Update(this,true);
            }
        }
        public void AddGString(int lidx,string str)
        {
            SetName(lidx, str);
            substr = new CA3D_SUBSTRING(-1, lidx, str);
            // Sending -1 lets the engine assign the substring index. The returned value is stored
            // so that CheckReference registers the reference under it.
            substr.subidx = MainWindow.EVNEBEX.ChangeGameSubString(Index, substr);
            CheckReference();
        }
        public void Update(int idx,int lidx,string str)
        {
            
            SetName(lidx, str);
            substr=new CA3D_SUBSTRING(idx, lidx, str);
            MainWindow.EVNEBEX.ChangeGameSubString(Index, substr);
            CheckReference();
            AddToSaveList();
        }
        public CA3D_SUBSTRING GetSubString(int idx)
        {
            CA3D_SUBSTRING substring=new CA3D_SUBSTRING();
            substring.subidx = idx;
            MainWindow.EVNEBEX.GetGameSubString_CA3D(Index, substring);
            return substring;
        }
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetGameString_CA3D(Index, gstrig);
            return gstrig;
        }

        public override object GetClassWithoutUpdate()
        {
            return gstrig;
        }

        public override void SetClass(Source.TagClass obj)
        {
            gstrig = Source.Utils.Clone<CA3D_GAMESTRING>(obj.Main as CA3D_GAMESTRING);
            if (gstrig.substring!=null)
            {
                // Replays each substring through AddGString, so each one gets a fresh engine index
                // and its own language reference.
                foreach(CA3D_SUBSTRING substring in gstrig.substring)
                    AddGString(substring.lidx, substring.gstring);
            }
            AddToSaveList();
        }
        public void DeleteSubString(int idx)
        {
            MainWindow.EVNEBEX.DeleteGameSubString_CA3D(Index, idx);
            AddToSaveList();
        }
        public void CheckReference()
        {
            // The property index is the substring index and "lidx" is the field name;
            // RefrenceDeleting and UpdateReferences use both to find the substring and zero its
            // language index.
            Source.ReferenceChecker.AddProperty(this, new Source.Property(substr.subidx, "substring", "Language", "lidx"), Source.ResourceType.Language,substr.lidx,-1);
            AddToSaveList();
        }
        public void RefrenceDeleting(Source.UsageReference usage)
        {
            CA3D_SUBSTRING substring = new CA3D_SUBSTRING();
            substring.subidx = usage.Property.Index;
            MainWindow.EVNEBEX.GetGameSubString_CA3D(Index, substring);
            substring.GetType().GetField(usage.Property.SubName).SetValue(substring,0);
            MainWindow.EVNEBEX.ChangeGameSubString(Index, substring);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<Source.UsageReference> reference)
        {
            References = reference;
            gstrig = obj as CA3D_GAMESTRING;
            if (References != null && References.Count > 0)
            {
                foreach (Source.UsageReference usage in References)
                {
                    CA3D_SUBSTRING substring = new CA3D_SUBSTRING();
                    substring.subidx = usage.Property.Index;
                    MainWindow.EVNEBEX.GetGameSubString_CA3D(Index, substring);
                    substring.GetType().GetField(usage.Property.SubName).SetValue(substring, 0);
                    MainWindow.EVNEBEX.ChangeGameSubString(Index, substring);
                }
            }
        }
    }
}
