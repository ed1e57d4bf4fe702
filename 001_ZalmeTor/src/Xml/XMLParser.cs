/*
 * Builds and updates one game screen's controls from an XML description, and gives the code editor
 * the tag and attribute names that this XML accepts. Init reflects over Control, Screen, each
 * control class and ViewBox to feed the editor. LoadFromXMLString resets the shared static state,
 * parses the text and hands the elements to CheckChilds. CheckChilds creates one object per
 * element, fills its properties from the attributes and dispatches through GenerateControl to
 * UpdateScreen or an Add method. Each Add method reuses a same-named existing child or creates
 * one, then writes its engine record. Afterwards, old children that no element matched are deleted
 * and the new child list goes to the engine.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Management;
using System.Reflection;
using System.Collections.Generic;
using CA3DCLR;
using ZalmeTor.Model;
using CCodeEditorLib;
using CCodeEditorLib.Source;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
namespace ZalmeTor.Xml {
    public static class XMLParser {
        /// <summary>
        /// Index of the screen being loaded, copied from ScreenGame.Index when each load starts. It
        /// is stamped into every record's sidx and every CA3D_CTRLINDEX entry, and it scopes the
        /// per-screen lookups for controls, buttons and images. All the parser's state lives in
        /// static fields like this one, so two loads must not run at the same time.
        /// </summary>
        static int ScreenIndex = 1;
        /// <summary>
        /// Screen whose CA3D_SCREEN record UpdateScreen rewrites and whose children are read into
        /// Childs; set once per load by LoadFromXMLString.
        /// </summary>
        static ScreenGame CurrentScreen;
        /// <summary>
        /// ViewBox that new controls attach to while its children are walked; null means the screen
        /// itself. AddViewBox sets it and CheckChilds restores the enclosing one afterwards.
        /// </summary>
        static ViewBoxGame Parent = null;
        /// <summary>
        /// The screen's children as read at the start of the load. CheckAssetAddOrInsert searches
        /// it by name, so a named element updates an existing control instead of creating a second
        /// one. After the walk, any entry whose name is not in FindList is deleted.
        /// </summary>
        static List<Asset> Childs;
        /// <summary>
        /// One entry is appended for each control handled by AddControlAndSetBase,
        /// AddHelperAndSetBase or AddInputAndSetBase, in document order. The entry is the new
        /// asset's name where one was created without a name from the XML, or, for helpers and
        /// inputs, whenever one was created at all. Otherwise it is null. The whole list goes to
        /// editor.SetTagNames at the end of the load.
        /// </summary>
        static List<string> NoName = new List<string>();
        /// <summary>
        /// Existing children that an element matched during this load. The delete loop compares by
        /// name only. For example, if Childs holds two controls named "A" and the XML names "A",
        /// only the first is matched, but both survive, because both names are found here.
        /// </summary>
        static List<Asset> FindList = new List<Asset>();
        /// <summary>
        /// Child index entries collected in document order, one per control placed. Each entry
        /// holds the control index, its asset type, its parent ViewBox index and type (or -1, -1 at
        /// screen level), and the screen index. At the end of the load, the list is handed to the
        /// engine as the screen's full child list.
        /// </summary>
        static List<CA3D_CTRLINDEX> NewChilds = new List<CA3D_CTRLINDEX>();
        /// <summary>
        /// C#カスタムコードエディターに、XMLを処理して自動補完すプロパティを初期化
        /// </summary>
        /// <param name="cc">C#カスタムコードエディター</param>
        public static void Init(CodeEditor cc) {
            // Collects every public property name of Control, inherited ones included. These
            // become the shared attribute set offered inside every control tag.
            List<string> propertys = new List<string>();
            PropertyInfo[] controlInfos = typeof(Control).GetProperties();
            foreach ( var property in controlInfos )
                propertys.Add(property.Name);
            // controlAttributes is passed as the third argument to each control KeywordClass and
            // to ViewBox, so common attributes such as position and size complete in any control
            // tag. The Screen root receives null there and gets only its own attributes.
            List<Keyword> controlAttributes = cc.GetXmlAttrib(propertys);
            propertys.Clear();
            // DeclaredOnly keeps only the properties Screen declares itself, so the root tag does
            // not also offer the inherited Control attributes.
            controlInfos = typeof(Screen).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach ( var property in controlInfos )
                propertys.Add(property.Name);
            cc.SetXmlRoot(new KeywordClass("Screen", cc.GetXmlAttrib(propertys), null));
            // Each name here must be the exact name of a class in ZalmeTor.Xml, because the parser
            // resolves the same element name with Type.GetType. A name with no matching class
            // makes GetType return null, and GetProperties then throws.
            List<string> ctrlwithchild = new List<string>();
            // Collects one KeywordClass per control tag, so the editor gets all of them at once
            // through SetXmlClasses after the loop.
            List<KeywordClass> ctrls = new List<KeywordClass>();
            ctrlwithchild.Add("Text");
            ctrlwithchild.Add("TextBox");
            ctrlwithchild.Add("ListBox");
            ctrlwithchild.Add("ComboBox");
            ctrlwithchild.Add("Video");
            ctrlwithchild.Add("Image");
            ctrlwithchild.Add("Sound");
            ctrlwithchild.Add("Joystick");
            ctrlwithchild.Add("Progressbar");
            ctrlwithchild.Add("Slider");
            ctrlwithchild.Add("Keyboard");
            ctrlwithchild.Add("Mouse");
            ctrlwithchild.Add("Animate");
            ctrlwithchild.Add("Timer");
            ctrlwithchild.Add("Button");
            ctrlwithchild.Add("CheckBox");
            ctrlwithchild.Add("OnOff");
            ctrlwithchild.Add("Link");

            foreach ( string name in ctrlwithchild ) {
                propertys = new List<string>();
                // Type.GetType with a namespace-qualified name (no assembly name) searches only
                // the calling assembly and the core library, so each class listed above must live
                // in this assembly. DeclaredOnly gives each tag just its own attributes; the
                // shared Control ones arrive through controlAttributes.
                controlInfos = Type.GetType("ZalmeTor.Xml." + name).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                foreach ( var property in controlInfos )
                    propertys.Add(property.Name);
                ctrls.Add(new KeywordClass(name, cc.GetXmlAttrib(propertys), controlAttributes));
            }
            // Registered only after the loop has built the whole list, so the editor receives
            // every control tag in a single call.
            cc.SetXmlClasses(ctrls);

            propertys = new List<string>();
            // ViewBox is registered apart from the other tags, through SetXmlClassWithChild. This
            // matches CheckChilds, which descends into child elements only for Screen and ViewBox.
            controlInfos = Type.GetType("ZalmeTor.Xml.ViewBox").GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach ( var property in controlInfos )
                propertys.Add(property.Name);
            cc.SetXmlClassWithChild(new KeywordClass("ViewBox", cc.GetXmlAttrib(propertys), controlAttributes));
        }

        /// <summary>
        /// Several steps here depend on their order. The statics are reset first, so that nothing
        /// from the previous load leaks into NoName, FindList or NewChilds. Childs is read before
        /// the walk, and Parent starts as null, so that top-level elements attach to the screen
        /// itself. The deletions and the engine update run only after the whole tree has been
        /// walked.
        /// </summary>
        public static void LoadFromXMLString(string xml, ScreenGame screen, CodeEditor editor) {
            ScreenIndex = screen.Index;
            CurrentScreen = screen;
            // Read before CheckChilds runs, so that name matching and the later delete loop work
            // against the children this screen had before the XML was applied.
            Childs = CurrentScreen.GetChildListSequential();
            NoName.Clear();
            FindList.Clear();
            NewChilds.Clear();
            Parent = null;
            StringReader sr = new StringReader(xml);
            XmlDocument doc = new XmlDocument();
            // With no resolver set, XmlDocument does not fetch external DTDs or entities while
            // loading. A markup error in the text makes Load throw XmlException before any control
            // is created, changed or deleted.
            doc.XmlResolver = null;
            doc.Load(sr);
            // Starts at the document's top-level nodes. The XML declaration and comments are
            // skipped as non-elements, and the root Screen element is routed to UpdateScreen.
            CheckChilds(doc.ChildNodes);
            // Removes every old child that no element named. For example, if the old children are
            // A, B and C and the XML names only A and C, then B is deleted. Unnamed elements never
            // match, so they always create controls and never keep an old one alive.
            foreach ( var item in Childs )
                if ( !FindList.Any(p => p.Name == item.Name) )
                    Source.ReferenceChecker.DeleteWithoutMessageAndUseDefault(item);
            // Replaces the engine's child list for this screen with the order collected during the
            // walk. Controls nested in a ViewBox carry that ViewBox as their parent in these
            // entries.
            App.MainWin.scene.EVNEBEX.SetScreenChilds_CA3D(ScreenIndex, NewChilds);
            // Hands the editor the names gathered in NoName, one per handled control and in the
            // same document order.
            editor.SetTagNames(NoName);
        }

        /// <summary>
        /// Walks one level of nodes and recurses into Screen and ViewBox subtrees. For each element
        /// it reflects over the public properties of the matching class. Each attribute is matched
        /// to a property with the same exact, case-sensitive name, converted to the property's type
        /// and set. Attributes with no matching property are ignored, and an error notice is raised
        /// only while a debugger is attached.
        /// </summary>
        static void CheckChilds(XmlNodeList nodes) {
            foreach ( XmlNode node in nodes ) {
                if ( node.NodeType != XmlNodeType.Element )
                    continue;
                // Every element reached here must be named exactly like a class
                // in ZalmeTor.Xml that has a parameterless constructor. Type.GetType is
                // case-sensitive and returns null for any other name, and CreateInstance throws on
                // null.
                var item = Activator.CreateInstance(Type.GetType("ZalmeTor.Xml." + node.Name));
                if ( item != null ) {
                    // GetProperties without flags returns inherited public properties too, so
                    // attributes declared on Control, such as X, Y and Name, can be set on every
                    // element class.
                    var infos = item.GetType().GetProperties();
                    foreach ( XmlAttribute attribute in node.Attributes ) {
                        if ( attribute != null ) {
                            var info = infos.Where(p => p.Name == attribute.Name).FirstOrDefault();
                            if ( info != null ) {
                                // Properties of type Color? need special handling; every other
                                // property type is converted by Source.Utils.ChangeType from the
                                // attribute text.
                                if ( info.PropertyType != typeof(Color?) )
                                    info.SetValue(item, Source.Utils.ChangeType(info.PropertyType, attribute.Value));
                                else
                                    if ( attribute.Value != null )
                                    if ( attribute.Value[0] == '#' )
                                        info.SetValue(item, (Color)ColorConverter.ConvertFromString(attribute.Value));
                                    else if ( Source.Utils.IsHexa(attribute.Value) )
                                        info.SetValue(item, (Color)ColorConverter.ConvertFromString("#" + attribute.Value));
                                    else
                                        info.SetValue(item, (Color)ColorConverter.ConvertFromString(attribute.Value));
                            }
                            else if ( Debugger.IsAttached )
                                Source.NotifyCenter.ShowError("Type : " + item.GetType().Name + "\tAttribute : " + attribute.Name + " not found!", "MessageBox_Error");
                        }
                    }
                    // Each element class must derive from Control, because BaseType is read from
                    // this reference right after dispatch.
                    Control c = item as Control;
                    // The enclosing ViewBox is saved before dispatch, because AddViewBox
                    // overwrites Parent with the ViewBox it has just placed. The restore below
                    // depends on this saved copy.
                    ViewBoxGame outer = Parent;
                    GenerateControl(c);
                    // Only Screen (BaseType None) and ViewBox have their children walked. Child
                    // elements under any other control, such as a Text nested inside a Button, are
                    // never parsed.
                    if ( c.BaseType == Source.ControlType.None || c.BaseType == Source.ControlType.ViewBox ) {
                        if ( node.ChildNodes.Count > 0 )
                            CheckChilds(node.ChildNodes);
                        // Parent is restored after each Screen or ViewBox subtree, so elements
                        // that follow attach to the enclosing ViewBox, or to the screen itself
                        // at top level.
                        Parent = outer;
                    }
                }
            }
        }
        /// <summary>
        /// Maps the control's BaseType to the routine that writes it into the engine. A BaseType
        /// with no case here does nothing: the element object is created and filled, but no control
        /// is placed and nothing is added to NewChilds or NoName.
        /// </summary>
        static void GenerateControl(Control item) {
            switch ( item.BaseType ) {
                case Source.ControlType.None: UpdateScreen(item as Screen); break;

                case Source.ControlType.Keyboard: AddKeyboard(item); break;

                case Source.ControlType.MouseTouch: AddMouse(item); break;

                case Source.ControlType.Text: AddText(item); break;

                case Source.ControlType.Image: AddImage(item); break;

                case Source.ControlType.TextBox: AddTextBox(item); break;

                case Source.ControlType.ListBox: AddListBox(item); break;

                case Source.ControlType.ComboBox: AddComboBox(item); break;

                case Source.ControlType.VideoCtrl: AddVideo(item); break;

                case Source.ControlType.SoundCtrl: AddSound(item); break;

                case Source.ControlType.ProgressBar: AddProgressbar(item); break;

                case Source.ControlType.Slider: AddSlider(item); break;

                case Source.ControlType.Animate2D: AddAnimate(item); break;

                case Source.ControlType.Timer2D: AddTimer(item); break;

                case Source.ControlType.JoystickButton: AddJoystick(item); break;

                case Source.ControlType.ViewBox: AddViewBox(item); break;

                case Source.ControlType.Button: AddButton(item); break;

                case Source.ControlType.CheckBox: AddCheckBox(item); break;

                case Source.ControlType.OnOff: AddOnOff(item); break;

                case Source.ControlType.Link: AddLink(item); break;
            }
        }

        /// <summary>
        /// Copies one mapped property of an XML object into a public field of an engine record.
        /// map.Value.Name names the property to read, map.Key names the field to write, and
        /// map.Value.Type chooses the conversion. Without flags, GetProperty also finds inherited
        /// public properties; with flags, the caller can narrow the search. The mapped property
        /// must exist, because info is used without a null check.
        /// </summary>
        static void ConvertType(object item,
            object c,
            KeyValuePair<string, Map> map,
            BindingFlags flags = BindingFlags.Default) {
            PropertyInfo info;
            if ( flags == BindingFlags.Default )
                info = item.GetType().GetProperty(map.Value.Name);
            else
                info = item.GetType().GetProperty(map.Value.Name, flags);
            // A null value means the attribute was absent, so the field keeps whatever value it
            // already held. Absent attributes therefore never reset a field.
            object val = info.GetValue(item);
            if ( val == null )
                return;
            FieldInfo field;
            Asset asset;
            switch ( map.Value.Type ) {
                // Converts to the field's own type with Convert.ChangeType. If the field is an int
                // and the value a float, Convert rounds half to even, so 2.5 becomes 2 and 3.5
                // becomes 4.
                case Source.ResourceType.Value:
                    field = c.GetType().GetField(map.Key);
                    field.SetValue(c, Convert.ChangeType(val, field.FieldType));
                    break;

                // The colour is packed into a uint by GetUIntByColor and stored as int. In the
                // default unchecked context the cast keeps all 32 bits, so values above
                // int.MaxValue become negative.
                case Source.ResourceType.Color:
                    c.GetType().GetField(map.Key).SetValue(c, (int)Source.Utils.GetUIntByColor(
                        ((Color?)val).Value
                        ));
                    break;

                case Source.ResourceType.Blend:
                    // This guard pattern repeats in the enum cases below. Enum.IsDefined with a
                    // string accepts only an exact, case-sensitive member name, so a name that
                    // differs in case, or any unknown name, leaves the field unchanged. Once the
                    // guard passes, TryParse always succeeds, so the default given to temp is
                    // never what gets written.
                    if ( Enum.IsDefined(typeof(Source.Blend), val) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.Animate2DType:
                    if ( Enum.IsDefined(typeof(Source.Animate2DType), val) ) {
                        Source.Animate2DType temp = Source.Animate2DType.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.Alignment:
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), val) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.TextAlignment:
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), val) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.MouseState:
                    if ( Enum.IsDefined(typeof(Source.MouseState), val) ) {
                        Source.MouseState temp = Source.MouseState.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.KeyboardKey:
                    if ( Enum.IsDefined(typeof(Source.KeyName), val) ) {
                        Source.KeyName temp = Source.KeyName.UNKNOWN;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.Visibility:
                    if ( Enum.IsDefined(typeof(Source.VisibilityCtrl), val) ) {
                        Source.VisibilityCtrl temp = Source.VisibilityCtrl.Automatic;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.InputType:
                    if ( Enum.IsDefined(typeof(Source.InputType), val) ) {
                        Source.InputType temp = Source.InputType.Text;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.SoundType:
                    if ( Enum.IsDefined(typeof(Source.SoundType), val) ) {
                        Source.SoundType temp = Source.SoundType.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.ViewBoxEffect:
                    if ( Enum.IsDefined(typeof(Source.ViewBoxEffect), val) ) {
                        Source.ViewBoxEffect temp = Source.ViewBoxEffect.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                case Source.ResourceType.ScreenEffect:
                    if ( Enum.IsDefined(typeof(Source.ScreenEffect), val) ) {
                        Source.ScreenEffect temp = Source.ScreenEffect.None;
                        Enum.TryParse(val.ToString(), out temp);
                        c.GetType().GetField(map.Key).SetValue(c, (int)temp);
                    }
                    break;

                // GetVec3 returns a vector only for exactly three comma-separated parts. Other
                // text, such as "1,2", yields null, and null is written to the field.
                case Source.ResourceType.Vector:
                    c.GetType().GetField(map.Key).SetValue(c, GetVec3(val.ToString()));
                    break;

                // The resource cases below share this pattern. The first non-null entry whose Name
                // equals the value's text gives its Index to the field, and a name with no match
                // leaves the field unchanged.
                case Source.ResourceType.Action:
                    asset = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.GameString:
                    asset = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.Texture:
                    asset = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.Shader:
                    asset = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.Variable:
                    asset = App.MainWin.resources.GetVariableList().Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.Font:
                    asset = App.MainWin.resources.GetFontList().Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.SoundFile:
                    asset = App.MainWin.resources.GetSoundFileList().Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                // Controls, buttons and images are looked up only within the current screen,
                // through ScreenIndex; the other resource kinds are looked up across the whole
                // project.
                case Source.ResourceType.Control:
                    asset = App.MainWin.resources.GetAllScreenControls(ScreenIndex).Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.Button:
                    asset = App.MainWin.resources.GetButtonList(ScreenIndex).Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;

                case Source.ResourceType.Image:
                    asset = App.MainWin.resources.GetImageList(ScreenIndex).Where(p => p != null && p.Name == val.ToString()).FirstOrDefault();
                    if ( asset != null )
                        c.GetType().GetField(map.Key).SetValue(c, asset.Index);
                    break;
            }
        }

        /// <summary>
        /// Writes the Screen element into the current screen's record through the name map in
        /// XMLMap.ScreenMap. DeclaredOnly restricts each lookup to properties that Screen declares
        /// itself. SetClass then stores the updated record back on the screen. A screen adds no
        /// entry to NewChilds or NoName.
        /// </summary>
        static void UpdateScreen(Screen item) {
            if ( item != null ) {
                CA3D_SCREEN l = CurrentScreen.screen;
                foreach ( KeyValuePair<string, Map> map in XMLMap.ScreenMap )
                    ConvertType(item, l, map,
                                BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                CurrentScreen.SetClass(new Source.TagClass(l));
            }
        }

        /// <summary>
        /// An element without a name gets null here, so it always creates a new control. A named
        /// element returns the first old child with exactly that name, and the comparison is
        /// case-sensitive.
        /// </summary>
        static Asset CheckAssetAddOrInsert(string name) {
            if ( name != null )
                return Childs.Where(p => p.Name == name).FirstOrDefault();
            return null;
        }
        /// <summary>
        /// Places or reuses a visual control and writes the attributes shared by all visual
        /// controls. It returns the asset, or null if AddControl produced none. The new ControlGame
        /// takes both AssetType and Type from BaseType by integer cast, so those enum values have
        /// to line up with ControlType. Parent is passed so that a new control is created inside
        /// the ViewBox being walked.
        /// </summary>
        static Asset AddControlAndSetBase(Control item) {
            Asset ass = CheckAssetAddOrInsert(item.Name);
            // Missing coordinates default to 0. Because x and y are written unconditionally below,
            // an existing control whose element omits X or Y is moved to 0 on that axis.
            float x = item.X.HasValue ? item.X.Value : 0;
            float y = item.Y.HasValue ? item.Y.Value : 0;
            if ( ass == null ) {
                ass = App.MainWin.scene.AddControl(new ControlGame() { AssetType = (Source.ResourceType)item.BaseType, Type = (Source.ControlType)item.BaseType, Index = -1, SceneIndex = ScreenIndex }, x, y, false, -1, false, Parent);
                // A new control with no XML name keeps the name AddControl gave it, and that name
                // goes into NoName. A named one takes the XML name, and its NoName slot is null.
                if ( string.IsNullOrEmpty(item.Name) ) {
                    NoName.Add(ass != null ? ass.Name : null);
                } else {
                    NoName.Add(null);
                    ass.Name = item.Name;
                }
            } else {
                // A reused control is recorded so the delete loop keeps it. It takes a null NoName
                // slot, since its name already appears in the XML.
                FindList.Add(ass);
                NoName.Add(null);
            }
            if ( ass != null ) {
                // At screen level the parent fields are -1, -1. Inside a ViewBox they carry that
                // ViewBox's index and asset type, even for a reused control, since this entry
                // defines the new hierarchy.
                if ( Parent == null )
                    NewChilds.Add(new CA3D_CTRLINDEX(ass.Index, (int)ass.AssetType, -1, -1, ScreenIndex));
                else
                    NewChilds.Add(new CA3D_CTRLINDEX(ass.Index, (int)ass.AssetType, Parent.Index, (int)Parent.AssetType, ScreenIndex));
                CA3D_CONTROL c = ass.GetClass() as CA3D_CONTROL;
                c.x = x;
                c.y = y;
                if ( item.Visibile.HasValue ) c.visible = item.Visibile.Value;
                if ( item.Enable.HasValue ) c.enable = item.Enable.Value;
                if ( item.LeftHanded.HasValue ) c.lhand = item.LeftHanded.Value;
                if ( item.Lock.HasValue ) c.@lock = item.Lock.Value;
                if ( item.Effect.HasValue ) c.effect = item.Effect.Value;
                if ( item.FilpVertically.HasValue ) c.flipv = item.FilpVertically.Value;
                if ( item.FilpHorizontally.HasValue ) c.fliph = item.FilpHorizontally.Value;
                if ( item.XPerPrecent.HasValue ) c.xp = item.XPerPrecent.Value;
                if ( item.YPerPrecent.HasValue ) c.yp = item.YPerPrecent.Value;
                if ( item.WidthPerPrecent.HasValue ) c.wp = item.WidthPerPrecent.Value;
                if ( item.HeightPerPrecent.HasValue ) c.hp = item.HeightPerPrecent.Value;
                if ( item.MarginVerticallyPerPrecent.HasValue ) c.mvp = item.MarginVerticallyPerPrecent.Value;
                if ( item.MarginHorizontallyPerPrecent.HasValue ) c.mhp = item.MarginHorizontallyPerPrecent.Value;
                if ( item.Width.HasValue ) c.w = item.Width.Value;
                if ( item.Height.HasValue ) c.h = item.Height.Value;
                if ( item.Rotation.HasValue ) c.degree = item.Rotation.Value;
                // Written even when the attribute is absent, so the field then takes the
                // property's default value.
                c.tagval1 = item.Tag;
                // Margin needs exactly four comma-separated parts and Center exactly two. A
                // present value with any other count writes null into the field.
                if ( item.Margin != null ) c.margin = GetVec4(item.Margin);
                if ( item.Center != null ) c.center = GetVec2(item.Center);
                // The name must match a CtrlAlignment member exactly, case included; otherwise
                // alignm keeps its previous value. VisibilityStatus below follows the same rule
                // against VisibilityCtrl.
                if ( item.Alignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), item.Alignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(item.Alignment, out temp);
                        c.alignm = (int)temp;
                    }
                if ( item.VisibilityStatus != null )
                    if ( Enum.IsDefined(typeof(Source.VisibilityCtrl), item.VisibilityStatus) ) {
                        Source.VisibilityCtrl temp = Source.VisibilityCtrl.Automatic;
                        Enum.TryParse(item.VisibilityStatus, out temp);
                        c.vstatus = (int)temp;
                    }
                return ass;
            }
            return null;
        }

        /// <summary>
        /// Places or reuses a non-visual helper (Timer, Animate) and writes only the name, position
        /// and size. A null parent is always passed and the entry always uses -1, -1, so a helper
        /// sits at screen level even when its element is nested in a ViewBox. The other shared
        /// Control attributes are not read for helpers.
        /// </summary>
        static Asset AddHelperAndSetBase(Control item) {
            Asset ass = CheckAssetAddOrInsert(item.Name);
            float x = item.X.HasValue ? item.X.Value : 0;
            float y = item.Y.HasValue ? item.Y.Value : 0;
            if ( ass == null ) {
                ass = App.MainWin.scene.AddControl(new HelperScreen() { AssetType = (Source.ResourceType)item.BaseType, Index = -1 }, x, y, false, -1, false, null);
                // A newly created helper adds the name AddControl gave it to NoName, even when the
                // XML supplies a name, which is applied a few lines below.
                NoName.Add(ass != null ? ass.Name : null);
            } else {
                FindList.Add(ass);
                NoName.Add(null);
            }
            if ( ass != null ) {
                NewChilds.Add(new CA3D_CTRLINDEX(ass.Index, (int)ass.AssetType, -1, -1, ScreenIndex));
                CA3D_CONTROL c = ass.GetClass() as CA3D_CONTROL;
                c.x = x;
                c.y = y;
                if ( item.Name != null ) ass.Name = item.Name;
                if ( item.Width.HasValue ) c.w = item.Width.Value;
                if ( item.Height.HasValue ) c.h = item.Height.Value;
                return ass;
            }
            return null;
        }

        /// <summary>
        /// Same flow as AddHelperAndSetBase, for Keyboard and Mouse. An InputGame is created with
        /// Type cast from BaseType to Source.Input. The control is always placed at screen level,
        /// and only the name, position and size are written.
        /// </summary>
        static Asset AddInputAndSetBase(Control item) {
            Asset ass = CheckAssetAddOrInsert(item.Name);
            float x = item.X.HasValue ? item.X.Value : 0;
            float y = item.Y.HasValue ? item.Y.Value : 0;
            if ( ass == null ) {
                ass = App.MainWin.scene.AddControl(new InputGame() { AssetType = (Source.ResourceType)item.BaseType, Type = (Source.Input)item.BaseType, Index = -1 }, x, y, false, -1, false, null);
                NoName.Add(ass != null ? ass.Name : null);
            } else {
                FindList.Add(ass);
                NoName.Add(null);
            }
            if ( ass != null ) {
                NewChilds.Add(new CA3D_CTRLINDEX(ass.Index, (int)ass.AssetType, -1, -1, ScreenIndex));
                CA3D_CONTROL c = ass.GetClass() as CA3D_CONTROL;
                c.x = x;
                c.y = y;
                if ( item.Name != null ) ass.Name = item.Name;
                if ( item.Width.HasValue ) c.w = item.Width.Value;
                if ( item.Height.HasValue ) c.h = item.Height.Value;
                return ass;
            }
            return null;
        }

        /// <summary>
        /// Writes a keyboard binding. Key must name a KeyName member exactly; otherwise keycod
        /// keeps its earlier value. The up, down and press actions are each looked up by name on
        /// their own, so any subset may be set. SetClass stores the edited record back on the
        /// asset, and every Add method below ends in the same way.
        /// </summary>
        static void AddKeyboard(Control item) {
            Asset ass = AddInputAndSetBase(item);
            if ( ass != null ) {
                Keyboard key = item as Keyboard;
                CA3D_KEYBOARD c = (ass as KeyboardGame).keyboard;
                c.sidx = ScreenIndex;
                if ( key.Key != null )
                    if ( Enum.IsDefined(typeof(Source.KeyName), key.Key) ) {
                        Source.KeyName temp = Source.KeyName.UNKNOWN;
                        Enum.TryParse(key.Key, out temp);
                        c.keycod = (int)temp;
                    }
                var action = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == key.ActionUp).FirstOrDefault();
                if ( action != null ) c.upacti = action.Index;
                action = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == key.ActionDown).FirstOrDefault();
                if ( action != null ) c.dowact = action.Index;
                action = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == key.ActionPress).FirstOrDefault();
                if ( action != null ) c.prsact = action.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }
        /// <summary>
        /// Writes a mouse or touch binding. State must name a MouseState member exactly, and Action
        /// is resolved by name in the action list; either value is skipped when it does not match.
        /// </summary>
        static void AddMouse(Control item) {
            Asset ass = AddInputAndSetBase(item);
            if ( ass != null ) {
                Mouse mou = item as Mouse;
                CA3D_MOUSE c = (ass as MouseGame).mouse;
                c.sidx = ScreenIndex;
                if ( mou.State != null )
                    if ( Enum.IsDefined(typeof(Source.MouseState), mou.State) ) {
                        Source.MouseState temp = Source.MouseState.None;
                        Enum.TryParse(mou.State, out temp);
                        c.mstate = (int)temp;
                    }
                var action = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == mou.Action).FirstOrDefault();
                if ( action != null ) c.action = action.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Sound uses the visual base path, so it accepts every shared Control attribute and can
        /// sit inside a ViewBox. Type must name a SoundType member, and File is resolved by name in
        /// the sound file list.
        /// </summary>
        static void AddSound(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Sound sou = item as Sound;
                CA3D_SOUNDCTRL c = (ass as SoundCtrlGame).soundctrl;
                c.sidx = ScreenIndex;
                if ( sou.AutoPlay.HasValue ) c.aupl = sou.AutoPlay.Value;
                if ( sou.Loop.HasValue ) c.loop = sou.Loop.Value;
                if ( sou.Volume.HasValue ) c.volu = sou.Volume.Value;
                if ( sou.Speed.HasValue ) c.sped = sou.Speed.Value;
                if ( sou.Type != null )
                    if ( Enum.IsDefined(typeof(Source.SoundType), sou.Type) ) {
                        Source.SoundType temp = Source.SoundType.None;
                        Enum.TryParse(sou.Type, out temp);
                        c.type = (int)temp;
                    }
                var filesou = App.MainWin.resources.GetSoundFileList().Where(p => p != null && p.Name == sou.File).FirstOrDefault();
                if ( filesou != null ) c.sndidx = filesou.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a progress bar. Colours are packed as in the other controls, the blend names
        /// follow the Blend enum, and the background, foreground and shader names are resolved to
        /// resource indices.
        /// </summary>
        static void AddProgressbar(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Progressbar pro = item as Progressbar;
                CA3D_PROGRESSBAR c = (ass as ProgressBarGame).progressbar;
                c.sidx = ScreenIndex;
                // Percent is capped at 1 from above only. For example, 1.5 is stored as 1, while
                // 0.4 and -0.2 are stored unchanged.
                if ( pro.Percent.HasValue )
                    if ( pro.Percent.Value <= 1 )
                        c.percent = pro.Percent.Value;
                    else
                        c.percent = 1;
                if ( pro.Padding.HasValue ) c.inmargin = pro.Padding.Value;
                if ( pro.BackColor.HasValue ) c.bcolor = (int)Source.Utils.GetUIntByColor(pro.BackColor.Value);
                if ( pro.ForeColor.HasValue ) c.fcolor = (int)Source.Utils.GetUIntByColor(pro.ForeColor.Value);

                if ( pro.BackBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), pro.BackBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(pro.BackBlend, out temp);
                        c.bblend = (int)temp;
                    }
                if ( pro.ForeBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), pro.ForeBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(pro.ForeBlend, out temp);
                        c.fblend = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetTextureList().Where(r => r.Name == pro.Background).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(r => r.Name == pro.Foreground).FirstOrDefault();
                var p3 = App.MainWin.resources.GetShaderList().Where(r => r.Name == pro.Shader).FirstOrDefault();
                if ( p1 != null ) c.backid = p1.Index;
                if ( p2 != null ) c.foreid = p2.Index;
                if ( p3 != null ) c.progid = p3.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a slider. Percent is capped at 1 in the same way as for the progress bar, and
        /// Action is resolved by name in the action list alongside the textures and the shader.
        /// </summary>
        static void AddSlider(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Slider sli = item as Slider;
                CA3D_SLIDER c = (ass as Model.Slider).slider;
                c.sidx = ScreenIndex;
                if ( sli.Percent.HasValue )
                    c.percen = sli.Percent.Value <= 1f ? sli.Percent.Value : 1f;
                if ( sli.ForeWidth.HasValue )
                    c.fwidth = sli.ForeWidth.Value <= 1f ? sli.ForeWidth.Value : 20f;
                if ( sli.ForeHeight.HasValue )
                    c.fheigh = sli.ForeHeight.Value <= 1f ? sli.ForeHeight.Value : 20f;
                if ( sli.BackColor.HasValue ) c.bcolor = (int)Source.Utils.GetUIntByColor(sli.BackColor.Value);
                if ( sli.ForeColor.HasValue ) c.fcolor = (int)Source.Utils.GetUIntByColor(sli.ForeColor.Value);
                if ( sli.HoverColor.HasValue ) c.hcolor = (int)Source.Utils.GetUIntByColor(sli.HoverColor.Value);
                if ( sli.BackBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), sli.BackBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(sli.BackBlend, out temp);
                        c.bblend = (int)temp;
                    }
                if ( sli.ForeBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), sli.ForeBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(sli.ForeBlend, out temp);
                        c.fblend = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetTextureList().Where(r => r.Name == sli.Background).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(r => r.Name == sli.Foreground).FirstOrDefault();
                var p3 = App.MainWin.resources.GetShaderList().Where(r => r.Name == sli.Shader).FirstOrDefault();
                var ac = App.MainWin.resources.GetActionsList().Where(r => r.Name == sli.Action).FirstOrDefault();
                if ( p1 != null ) c.backid = p1.Index;
                if ( p2 != null ) c.foreid = p2.Index;
                if ( p3 != null ) c.progid = p3.Index;
                if ( ac != null ) c.action = ac.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a timer through the helper path. Format must name a TimeFormat member. Action and
        /// String are resolved by name in the action and game string lists.
        /// </summary>
        static void AddTimer(Control item) {
            Asset ass = AddHelperAndSetBase(item);
            if ( ass != null ) {
                Timer tim = item as Timer;
                CA3D_TIMER2D c = (ass as Timer2D).timer;
                c.sidx = ScreenIndex;
                if ( tim.Once.HasValue ) c.onceru = tim.Once.Value;
                if ( tim.Time.HasValue ) c.timeru = tim.Time.Value;
                if ( tim.Format != null )
                    if ( Enum.IsDefined(typeof(Source.TimeFormat), tim.Format) ) {
                        Source.TimeFormat temp = Source.TimeFormat.HH_MM;
                        Enum.TryParse(tim.Format, out temp);
                        c.format = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == tim.Action).FirstOrDefault();
                var p2 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == tim.String).FirstOrDefault();
                if ( p1 != null ) c.action = p1.Index;
                if ( p2 != null ) c.@string = p2.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a 2D animation through the helper path. Type must name an Animate2DType member.
        /// Add and LockVector are written only when they hold exactly three comma-separated
        /// numbers.
        /// </summary>
        static void AddAnimate(Control item) {
            Asset ass = AddHelperAndSetBase(item);
            if ( ass != null ) {
                Animate ani = item as Animate;
                CA3D_ANIMATE2D c = (ass as Animate2D).animate;
                c.sidx = ScreenIndex;
                if ( ani.Play.HasValue ) c.playan = ani.Play.Value;
                if ( ani.StopAfter.HasValue ) c.safter = ani.StopAfter.Value;
                if ( ani.Resetable.HasValue ) c.reseta = ani.Resetable.Value;
                if ( ani.Speed.HasValue ) c.speedv = ani.Speed.Value;
                if ( ani.Degree.HasValue ) c.degree = ani.Degree.Value;
                if ( ani.Min.HasValue ) c.minval = ani.Min.Value;
                if ( ani.Max.HasValue ) c.maxval = ani.Max.Value;

                if ( ani.Type != null )
                    if ( Enum.IsDefined(typeof(Source.Animate2DType), ani.Type) ) {
                        Source.Animate2DType temp = Source.Animate2DType.None;
                        Enum.TryParse(ani.Type, out temp);
                        c.anityp = (int)temp;
                    }
                CA3D_VEC3 va = GetVec3(ani.Add);
                CA3D_VEC3 vl = GetVec3(ani.LockVector);
                if ( va != null ) c.addvec = va;
                if ( vl != null ) c.lockve = vl;

                var p1 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == ani.Action).FirstOrDefault();
                var p2 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == ani.SecondAction).FirstOrDefault();
                // Control and Destination are searched among this screen's controls as they exist
                // at this moment. A control that a later element of this same XML will create does
                // not exist yet and is not found.
                var p3 = App.MainWin.resources.GetAllScreenControls(ScreenIndex).Where(p => p != null && p.Name == ani.Control).FirstOrDefault();
                var p4 = App.MainWin.resources.GetAllScreenControls(ScreenIndex).Where(p => p != null && p.Name == ani.Destination).FirstOrDefault();
                if ( p1 != null ) c.action = p1.Index;
                if ( p2 != null ) c.sactio = p2.Index;
                // The target is stored with its own index, its asset type and its own SceneIndex,
                // with fixed values 0 and -1 in the parent fields.
                if ( p3 != null ) c.contro = new CA3D_CTRLINDEX(p3.Index, (int)p3.AssetType, 0, -1, p3.SceneIndex);
                if ( p4 != null ) c.destin = new CA3D_CTRLINDEX(p4.Index, (int)p4.AssetType, 0, -1, p4.SceneIndex);
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a joystick button. The limit flags, limit values and radius are copied when
        /// present, the colours are packed, three blend names are checked against Blend, and the
        /// action, both textures and the shader are resolved by name.
        /// </summary>
        static void AddJoystick(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Joystick joy = item as Joystick;
                CA3D_JOYSTICKBUTTON c = (ass as JoystickButton).joybutton;
                c.sidx = ScreenIndex;
                if ( joy.LimitXEnable.HasValue ) c.limitx = joy.LimitXEnable.Value;
                if ( joy.LimitYEnable.HasValue ) c.limity = joy.LimitYEnable.Value;
                if ( joy.LimitX.HasValue ) c.dirx = joy.LimitX.Value;
                if ( joy.LimitY.HasValue ) c.diry = joy.LimitY.Value;
                if ( joy.Radius.HasValue ) c.radi = joy.Radius.Value;
                if ( joy.BackColor.HasValue ) c.bcolor = (int)Source.Utils.GetUIntByColor(joy.BackColor.Value);
                if ( joy.ButtonColor.HasValue ) c.ucolor = (int)Source.Utils.GetUIntByColor(joy.ButtonColor.Value);
                if ( joy.BackColor.HasValue ) c.bcolor = (int)Source.Utils.GetUIntByColor(joy.BackColor.Value);
                if ( joy.BackBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), joy.BackBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(joy.BackBlend, out temp);
                        c.bblend = (int)temp;
                    }
                if ( joy.ButtonBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), joy.ButtonBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(joy.ButtonBlend, out temp);
                        c.ublend = (int)temp;
                    }
                if ( joy.HoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), joy.HoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(joy.HoverBlend, out temp);
                        c.hblend = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == joy.Action).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == joy.BackTexture).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == joy.ButtonTexture).FirstOrDefault();
                var p4 = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == joy.Shader).FirstOrDefault();
                if ( p1 != null ) c.action = p1.Index;
                if ( p2 != null ) c.backid = p2.Index;
                if ( p3 != null ) c.buttid = p3.Index;
                if ( p4 != null ) c.progid = p4.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a button record. The steps run in this order: flags and sizes, packed colours,
        /// Blend names, resource lookups by name, alignments, then margins. Each value is written
        /// only when the attribute is present and, where a name must be resolved, only when a match
        /// is found.
        /// </summary>
        static void AddButton(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Button btn = item as Button;
                CA3D_BUTTON c = (ass as ButtonGame).button;
                c.sidx = ScreenIndex;
                if ( btn.RenderBackground.HasValue ) c.reback = btn.RenderBackground.Value;
                if ( btn.RenderBorder.HasValue ) c.borena = btn.RenderBorder.Value;
                if ( btn.RenderCaption.HasValue ) c.retext = btn.RenderCaption.Value;
                if ( btn.ToggleButton.HasValue ) c.twosta = btn.ToggleButton.Value;
                if ( btn.PressActionRunOnce.HasValue ) c.jusorp = btn.PressActionRunOnce.Value;
                if ( btn.BackgroundWidthEnable.HasValue ) c.useiwi = btn.BackgroundWidthEnable.Value;
                if ( btn.BackgroundHeightEnable.HasValue ) c.useihe = btn.BackgroundHeightEnable.Value;
                if ( btn.ToggleFlipVertically.HasValue ) c.sstfve = btn.ToggleFlipVertically.Value;
                if ( btn.ToggleFlipHorizontally.HasValue ) c.sstfho = btn.ToggleFlipHorizontally.Value;
                if ( btn.HoverScale.HasValue ) c.hovsiz = btn.HoverScale.Value;
                if ( btn.BackgroundWidth.HasValue ) c.imgwid = btn.BackgroundWidth.Value;
                if ( btn.BackgroundHeight.HasValue ) c.imghei = btn.BackgroundHeight.Value;
                if ( btn.BackgroundRotation.HasValue ) c.rotati = btn.BackgroundRotation.Value;
                if ( btn.BorderThickness.HasValue ) c.borthi = btn.BorderThickness.Value;
                if ( btn.FontSize.HasValue ) c.textfs = btn.FontSize.Value;
                if ( btn.HoverFontSize.HasValue ) c.texthf = btn.HoverFontSize.Value;
                // Every colour is packed into an int by the same GetUIntByColor conversion used
                // elsewhere, one field per state: normal, hover, toggled and toggled-hover.
                if ( btn.Color.HasValue ) c.fstcol = (int)Source.Utils.GetUIntByColor(btn.Color.Value);
                if ( btn.HoverColor.HasValue ) c.fsthco = (int)Source.Utils.GetUIntByColor(btn.HoverColor.Value);
                if ( btn.ToggleColor.HasValue ) c.sstcol = (int)Source.Utils.GetUIntByColor(btn.ToggleColor.Value);
                if ( btn.ToggleHoverColor.HasValue ) c.ssthco = (int)Source.Utils.GetUIntByColor(btn.ToggleHoverColor.Value);
                if ( btn.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(btn.BorderColor.Value);
                if ( btn.CaptionColor.HasValue ) c.textfc = (int)Source.Utils.GetUIntByColor(btn.CaptionColor.Value);
                if ( btn.CaptionHoverColor.HasValue ) c.texfhc = (int)Source.Utils.GetUIntByColor(btn.CaptionHoverColor.Value);
                if ( btn.CaptionToggleColor.HasValue ) c.textsc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleColor.Value);
                if ( btn.CaptionToggleHoverColor.HasValue ) c.texshc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleHoverColor.Value);
                // The five blend attributes are each checked on their own against Blend, so an
                // unknown name skips just its own field.
                if ( btn.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.Blend, out temp);
                        c.fstble = (int)temp;
                    }
                if ( btn.HoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.HoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.HoverBlend, out temp);
                        c.fsthbl = (int)temp;
                    }
                if ( btn.BlendFunction != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.BlendFunction) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.BlendFunction, out temp);
                        c.blendf = (int)temp;
                    }
                if ( btn.ToggleBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleBlend, out temp);
                        c.sstble = (int)temp;
                    }
                if ( btn.ToggleHoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleHoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleHoverBlend, out temp);
                        c.ssthbl = (int)temp;
                    }
                // The fourteen lookups use separate lists by kind: textures, shader, actions, game
                // strings, sound files, variables and buttons. Each unmatched name leaves its
                // field as it was.
                var p1 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.Texture).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.HoverTexture).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleTexture).FirstOrDefault();
                var p4 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleHoverTexture).FirstOrDefault();
                var p5 = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == btn.Shader).FirstOrDefault();
                var p6 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.Action).FirstOrDefault();
                var p7 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.ToggleAction).FirstOrDefault();
                var p8 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.PressAction).FirstOrDefault();
                var p9 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.String).FirstOrDefault();
                var p10 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.ToggleString).FirstOrDefault();
                var p11 = App.MainWin.resources.GetSoundFileList().Where(p => p != null && p.Name == btn.ClickSound).FirstOrDefault();
                var p12 = App.MainWin.resources.GetSoundFileList().Where(p => p != null && p.Name == btn.HoverSound).FirstOrDefault();
                var p13 = App.MainWin.resources.GetVariableList().Where(p => p != null && p.Name == btn.CaptionVariable).FirstOrDefault();
                // Group is resolved among this screen's buttons that exist now. A group button
                // created by a later element in the same XML is not found when this element is
                // processed.
                var p14 = App.MainWin.resources.GetButtonList(ScreenIndex).Where(p => p != null && p != null && p.Name == btn.Group).FirstOrDefault();
                if ( p1 != null ) c.fsttex = p1.Index;
                if ( p2 != null ) c.fsthte = p2.Index;
                if ( p3 != null ) c.ssttex = p3.Index;
                if ( p4 != null ) c.ssthte = p4.Index;
                if ( p5 != null ) c.progra = p5.Index;
                if ( p6 != null ) c.fstact = p6.Index;
                if ( p7 != null ) c.sstact = p7.Index;
                if ( p8 != null ) c.preact = p8.Index;
                if ( p9 != null ) c.texfst = p9.Index;
                if ( p10 != null ) c.texsst = p10.Index;
                if ( p11 != null ) c.clicsn = p11.Index;
                if ( p12 != null ) c.hovesn = p12.Index;
                if ( p13 != null ) c.textva = p13.Index;
                if ( p14 != null ) c.groupb = p14.Index;
                // BackgroundAlignment and CaptionAlignment are checked against CtrlAlignment,
                // while TextAlignment is checked against the separate TextAlignment enum.
                if ( btn.BackgroundAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.BackgroundAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.BackgroundAlignment, out temp);
                        c.imgali = (int)temp;
                    }
                if ( btn.CaptionAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.CaptionAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.CaptionAlignment, out temp);
                        c.textal = (int)temp;
                    }
                if ( btn.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), btn.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(btn.TextAlignment, out temp);
                        c.texsal = (int)temp;
                    }
                // Each margin needs exactly four comma-separated parts, as in "5,5,10,10". Any
                // other count makes GetVec4 return null, and the field is then left unchanged.
                CA3D_VEC4 vi = GetVec4(btn.BackgroundMargin);
                CA3D_VEC4 vt = GetVec4(btn.CaptionMargin);
                if ( vi != null ) c.imgmar = vi;
                if ( vt != null ) c.txtmar = vt;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Fills the same CA3D_BUTTON fields as AddButton, through the asset's ButtonGame view. The
        /// click sound comes from SoundClick, and there is no hover sound lookup, so hovesn keeps
        /// its previous value.
        /// </summary>
        static void AddCheckBox(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                CheckBox btn = item as CheckBox;
                CA3D_BUTTON c = (ass as ButtonGame).button;
                c.sidx = ScreenIndex;
                if ( btn.RenderBackground.HasValue ) c.reback = btn.RenderBackground.Value;
                if ( btn.RenderBorder.HasValue ) c.borena = btn.RenderBorder.Value;
                if ( btn.RenderCaption.HasValue ) c.retext = btn.RenderCaption.Value;
                if ( btn.ToggleButton.HasValue ) c.twosta = btn.ToggleButton.Value;
                if ( btn.PressActionRunOnce.HasValue ) c.jusorp = btn.PressActionRunOnce.Value;
                if ( btn.BackgroundWidthEnable.HasValue ) c.useiwi = btn.BackgroundWidthEnable.Value;
                if ( btn.BackgroundHeightEnable.HasValue ) c.useihe = btn.BackgroundHeightEnable.Value;
                if ( btn.ToggleFlipVertically.HasValue ) c.sstfve = btn.ToggleFlipVertically.Value;
                if ( btn.ToggleFlipHorizontally.HasValue ) c.sstfho = btn.ToggleFlipHorizontally.Value;
                if ( btn.HoverScale.HasValue ) c.hovsiz = btn.HoverScale.Value;
                if ( btn.BackgroundWidth.HasValue ) c.imgwid = btn.BackgroundWidth.Value;
                if ( btn.BackgroundHeight.HasValue ) c.imghei = btn.BackgroundHeight.Value;
                if ( btn.BackgroundRotation.HasValue ) c.rotati = btn.BackgroundRotation.Value;
                if ( btn.BorderThickness.HasValue ) c.borthi = btn.BorderThickness.Value;
                if ( btn.FontSize.HasValue ) c.textfs = btn.FontSize.Value;
                if ( btn.HoverFontSize.HasValue ) c.texthf = btn.HoverFontSize.Value;
                if ( btn.Color.HasValue ) c.fstcol = (int)Source.Utils.GetUIntByColor(btn.Color.Value);
                if ( btn.HoverColor.HasValue ) c.fsthco = (int)Source.Utils.GetUIntByColor(btn.HoverColor.Value);
                if ( btn.ToggleColor.HasValue ) c.sstcol = (int)Source.Utils.GetUIntByColor(btn.ToggleColor.Value);
                if ( btn.ToggleHoverColor.HasValue ) c.ssthco = (int)Source.Utils.GetUIntByColor(btn.ToggleHoverColor.Value);
                if ( btn.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(btn.BorderColor.Value);
                if ( btn.CaptionColor.HasValue ) c.textfc = (int)Source.Utils.GetUIntByColor(btn.CaptionColor.Value);
                if ( btn.CaptionHoverColor.HasValue ) c.texfhc = (int)Source.Utils.GetUIntByColor(btn.CaptionHoverColor.Value);
                if ( btn.CaptionToggleColor.HasValue ) c.textsc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleColor.Value);
                if ( btn.CaptionToggleHoverColor.HasValue ) c.texshc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleHoverColor.Value);
                if ( btn.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.Blend, out temp);
                        c.fstble = (int)temp;
                    }
                if ( btn.HoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.HoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.HoverBlend, out temp);
                        c.fsthbl = (int)temp;
                    }
                if ( btn.BlendFunction != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.BlendFunction) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.BlendFunction, out temp);
                        c.blendf = (int)temp;
                    }
                if ( btn.ToggleBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleBlend, out temp);
                        c.sstble = (int)temp;
                    }
                if ( btn.ToggleHoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleHoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleHoverBlend, out temp);
                        c.ssthbl = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.Texture).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.HoverTexture).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleTexture).FirstOrDefault();
                var p4 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleHoverTexture).FirstOrDefault();
                var p5 = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == btn.Shader).FirstOrDefault();
                var p6 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.Action).FirstOrDefault();
                var p7 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.ToggleAction).FirstOrDefault();
                var p8 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.PressAction).FirstOrDefault();
                var p9 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.String).FirstOrDefault();
                var p10 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.ToggleString).FirstOrDefault();
                // Read from SoundClick here, unlike Button, which reads ClickSound into the same
                // clicsn field.
                var p11 = App.MainWin.resources.GetSoundFileList().Where(p => p != null && p.Name == btn.SoundClick).FirstOrDefault();
                var p13 = App.MainWin.resources.GetVariableList().Where(p => p != null && p.Name == btn.CaptionVariable).FirstOrDefault();
                var p14 = App.MainWin.resources.GetButtonList(ScreenIndex).Where(p => p != null && p != null && p.Name == btn.Group).FirstOrDefault();
                if ( p1 != null ) c.fsttex = p1.Index;
                if ( p2 != null ) c.fsthte = p2.Index;
                if ( p3 != null ) c.ssttex = p3.Index;
                if ( p4 != null ) c.ssthte = p4.Index;
                if ( p5 != null ) c.progra = p5.Index;
                if ( p6 != null ) c.fstact = p6.Index;
                if ( p7 != null ) c.sstact = p7.Index;
                if ( p8 != null ) c.preact = p8.Index;
                if ( p9 != null ) c.texfst = p9.Index;
                if ( p10 != null ) c.texsst = p10.Index;
                if ( p11 != null ) c.clicsn = p11.Index;
                if ( p13 != null ) c.textva = p13.Index;
                if ( p14 != null ) c.groupb = p14.Index;
                if ( btn.BackgroundAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.BackgroundAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.BackgroundAlignment, out temp);
                        c.imgali = (int)temp;
                    }
                if ( btn.CaptionAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.CaptionAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.CaptionAlignment, out temp);
                        c.textal = (int)temp;
                    }
                if ( btn.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), btn.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(btn.TextAlignment, out temp);
                        c.texsal = (int)temp;
                    }
                CA3D_VEC4 vi = GetVec4(btn.BackgroundMargin);
                CA3D_VEC4 vt = GetVec4(btn.CaptionMargin);
                if ( vi != null ) c.imgmar = vi;
                if ( vt != null ) c.txtmar = vt;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Follows the CheckBox mapping field for field. The click sound comes from SoundClick, and
        /// no hover sound is read.
        /// </summary>
        static void AddOnOff(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                OnOff btn = item as OnOff;
                CA3D_BUTTON c = (ass as ButtonGame).button;
                c.sidx = ScreenIndex;
                if ( btn.RenderBackground.HasValue ) c.reback = btn.RenderBackground.Value;
                if ( btn.RenderBorder.HasValue ) c.borena = btn.RenderBorder.Value;
                if ( btn.RenderCaption.HasValue ) c.retext = btn.RenderCaption.Value;
                if ( btn.ToggleButton.HasValue ) c.twosta = btn.ToggleButton.Value;
                if ( btn.PressActionRunOnce.HasValue ) c.jusorp = btn.PressActionRunOnce.Value;
                if ( btn.BackgroundWidthEnable.HasValue ) c.useiwi = btn.BackgroundWidthEnable.Value;
                if ( btn.BackgroundHeightEnable.HasValue ) c.useihe = btn.BackgroundHeightEnable.Value;
                if ( btn.ToggleFlipVertically.HasValue ) c.sstfve = btn.ToggleFlipVertically.Value;
                if ( btn.ToggleFlipHorizontally.HasValue ) c.sstfho = btn.ToggleFlipHorizontally.Value;
                if ( btn.HoverScale.HasValue ) c.hovsiz = btn.HoverScale.Value;
                if ( btn.BackgroundWidth.HasValue ) c.imgwid = btn.BackgroundWidth.Value;
                if ( btn.BackgroundHeight.HasValue ) c.imghei = btn.BackgroundHeight.Value;
                if ( btn.BackgroundRotation.HasValue ) c.rotati = btn.BackgroundRotation.Value;
                if ( btn.BorderThickness.HasValue ) c.borthi = btn.BorderThickness.Value;
                if ( btn.FontSize.HasValue ) c.textfs = btn.FontSize.Value;
                if ( btn.HoverFontSize.HasValue ) c.texthf = btn.HoverFontSize.Value;
                if ( btn.Color.HasValue ) c.fstcol = (int)Source.Utils.GetUIntByColor(btn.Color.Value);
                if ( btn.HoverColor.HasValue ) c.fsthco = (int)Source.Utils.GetUIntByColor(btn.HoverColor.Value);
                if ( btn.ToggleColor.HasValue ) c.sstcol = (int)Source.Utils.GetUIntByColor(btn.ToggleColor.Value);
                if ( btn.ToggleHoverColor.HasValue ) c.ssthco = (int)Source.Utils.GetUIntByColor(btn.ToggleHoverColor.Value);
                if ( btn.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(btn.BorderColor.Value);
                if ( btn.CaptionColor.HasValue ) c.textfc = (int)Source.Utils.GetUIntByColor(btn.CaptionColor.Value);
                if ( btn.CaptionHoverColor.HasValue ) c.texfhc = (int)Source.Utils.GetUIntByColor(btn.CaptionHoverColor.Value);
                if ( btn.CaptionToggleColor.HasValue ) c.textsc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleColor.Value);
                if ( btn.CaptionToggleHoverColor.HasValue ) c.texshc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleHoverColor.Value);
                if ( btn.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.Blend, out temp);
                        c.fstble = (int)temp;
                    }
                if ( btn.HoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.HoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.HoverBlend, out temp);
                        c.fsthbl = (int)temp;
                    }
                if ( btn.BlendFunction != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.BlendFunction) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.BlendFunction, out temp);
                        c.blendf = (int)temp;
                    }
                if ( btn.ToggleBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleBlend, out temp);
                        c.sstble = (int)temp;
                    }
                if ( btn.ToggleHoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleHoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleHoverBlend, out temp);
                        c.ssthbl = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.Texture).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.HoverTexture).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleTexture).FirstOrDefault();
                var p4 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleHoverTexture).FirstOrDefault();
                var p5 = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == btn.Shader).FirstOrDefault();
                var p6 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.Action).FirstOrDefault();
                var p7 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.ToggleAction).FirstOrDefault();
                var p8 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.PressAction).FirstOrDefault();
                var p9 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.String).FirstOrDefault();
                var p10 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.ToggleString).FirstOrDefault();
                var p11 = App.MainWin.resources.GetSoundFileList().Where(p => p != null && p.Name == btn.SoundClick).FirstOrDefault();
                var p13 = App.MainWin.resources.GetVariableList().Where(p => p != null && p.Name == btn.CaptionVariable).FirstOrDefault();
                var p14 = App.MainWin.resources.GetButtonList(ScreenIndex).Where(p => p != null && p != null && p.Name == btn.Group).FirstOrDefault();
                if ( p1 != null ) c.fsttex = p1.Index;
                if ( p2 != null ) c.fsthte = p2.Index;
                if ( p3 != null ) c.ssttex = p3.Index;
                if ( p4 != null ) c.ssthte = p4.Index;
                if ( p5 != null ) c.progra = p5.Index;
                if ( p6 != null ) c.fstact = p6.Index;
                if ( p7 != null ) c.sstact = p7.Index;
                if ( p8 != null ) c.preact = p8.Index;
                if ( p9 != null ) c.texfst = p9.Index;
                if ( p10 != null ) c.texsst = p10.Index;
                if ( p11 != null ) c.clicsn = p11.Index;
                if ( p13 != null ) c.textva = p13.Index;
                if ( p14 != null ) c.groupb = p14.Index;
                if ( btn.BackgroundAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.BackgroundAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.BackgroundAlignment, out temp);
                        c.imgali = (int)temp;
                    }
                if ( btn.CaptionAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.CaptionAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.CaptionAlignment, out temp);
                        c.textal = (int)temp;
                    }
                if ( btn.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), btn.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(btn.TextAlignment, out temp);
                        c.texsal = (int)temp;
                    }
                CA3D_VEC4 vi = GetVec4(btn.BackgroundMargin);
                CA3D_VEC4 vt = GetVec4(btn.CaptionMargin);
                if ( vi != null ) c.imgmar = vi;
                if ( vt != null ) c.txtmar = vt;
                ass.SetClass(new Source.TagClass(c));
            }
        }
        /// <summary>
        /// Follows the CheckBox mapping as well. The Link element's attributes go into the same
        /// CA3D_BUTTON fields through ButtonGame.
        /// </summary>
        static void AddLink(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Link btn = item as Link;
                CA3D_BUTTON c = (ass as ButtonGame).button;
                c.sidx = ScreenIndex;
                if ( btn.RenderBackground.HasValue ) c.reback = btn.RenderBackground.Value;
                if ( btn.RenderBorder.HasValue ) c.borena = btn.RenderBorder.Value;
                if ( btn.RenderCaption.HasValue ) c.retext = btn.RenderCaption.Value;
                if ( btn.ToggleButton.HasValue ) c.twosta = btn.ToggleButton.Value;
                if ( btn.PressActionRunOnce.HasValue ) c.jusorp = btn.PressActionRunOnce.Value;
                if ( btn.BackgroundWidthEnable.HasValue ) c.useiwi = btn.BackgroundWidthEnable.Value;
                if ( btn.BackgroundHeightEnable.HasValue ) c.useihe = btn.BackgroundHeightEnable.Value;
                if ( btn.ToggleFlipVertically.HasValue ) c.sstfve = btn.ToggleFlipVertically.Value;
                if ( btn.ToggleFlipHorizontally.HasValue ) c.sstfho = btn.ToggleFlipHorizontally.Value;
                if ( btn.HoverScale.HasValue ) c.hovsiz = btn.HoverScale.Value;
                if ( btn.BackgroundWidth.HasValue ) c.imgwid = btn.BackgroundWidth.Value;
                if ( btn.BackgroundHeight.HasValue ) c.imghei = btn.BackgroundHeight.Value;
                if ( btn.BackgroundRotation.HasValue ) c.rotati = btn.BackgroundRotation.Value;
                if ( btn.BorderThickness.HasValue ) c.borthi = btn.BorderThickness.Value;
                if ( btn.FontSize.HasValue ) c.textfs = btn.FontSize.Value;
                if ( btn.HoverFontSize.HasValue ) c.texthf = btn.HoverFontSize.Value;
                if ( btn.Color.HasValue ) c.fstcol = (int)Source.Utils.GetUIntByColor(btn.Color.Value);
                if ( btn.HoverColor.HasValue ) c.fsthco = (int)Source.Utils.GetUIntByColor(btn.HoverColor.Value);
                if ( btn.ToggleColor.HasValue ) c.sstcol = (int)Source.Utils.GetUIntByColor(btn.ToggleColor.Value);
                if ( btn.ToggleHoverColor.HasValue ) c.ssthco = (int)Source.Utils.GetUIntByColor(btn.ToggleHoverColor.Value);
                if ( btn.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(btn.BorderColor.Value);
                if ( btn.CaptionColor.HasValue ) c.textfc = (int)Source.Utils.GetUIntByColor(btn.CaptionColor.Value);
                if ( btn.CaptionHoverColor.HasValue ) c.texfhc = (int)Source.Utils.GetUIntByColor(btn.CaptionHoverColor.Value);
                if ( btn.CaptionToggleColor.HasValue ) c.textsc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleColor.Value);
                if ( btn.CaptionToggleHoverColor.HasValue ) c.texshc = (int)Source.Utils.GetUIntByColor(btn.CaptionToggleHoverColor.Value);
                if ( btn.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.Blend, out temp);
                        c.fstble = (int)temp;
                    }
                if ( btn.HoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.HoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.HoverBlend, out temp);
                        c.fsthbl = (int)temp;
                    }
                if ( btn.BlendFunction != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.BlendFunction) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.BlendFunction, out temp);
                        c.blendf = (int)temp;
                    }
                if ( btn.ToggleBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleBlend, out temp);
                        c.sstble = (int)temp;
                    }
                if ( btn.ToggleHoverBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), btn.ToggleHoverBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(btn.ToggleHoverBlend, out temp);
                        c.ssthbl = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.Texture).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.HoverTexture).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleTexture).FirstOrDefault();
                var p4 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == btn.ToggleHoverTexture).FirstOrDefault();
                var p5 = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == btn.Shader).FirstOrDefault();
                var p6 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.Action).FirstOrDefault();
                var p7 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.ToggleAction).FirstOrDefault();
                var p8 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == btn.PressAction).FirstOrDefault();
                var p9 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.String).FirstOrDefault();
                var p10 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == btn.ToggleString).FirstOrDefault();
                var p11 = App.MainWin.resources.GetSoundFileList().Where(p => p != null && p.Name == btn.SoundClick).FirstOrDefault();
                var p13 = App.MainWin.resources.GetVariableList().Where(p => p != null && p.Name == btn.CaptionVariable).FirstOrDefault();
                var p14 = App.MainWin.resources.GetButtonList(ScreenIndex).Where(p => p != null && p != null && p.Name == btn.Group).FirstOrDefault();
                if ( p1 != null ) c.fsttex = p1.Index;
                if ( p2 != null ) c.fsthte = p2.Index;
                if ( p3 != null ) c.ssttex = p3.Index;
                if ( p4 != null ) c.ssthte = p4.Index;
                if ( p5 != null ) c.progra = p5.Index;
                if ( p6 != null ) c.fstact = p6.Index;
                if ( p7 != null ) c.sstact = p7.Index;
                if ( p8 != null ) c.preact = p8.Index;
                if ( p9 != null ) c.texfst = p9.Index;
                if ( p10 != null ) c.texsst = p10.Index;
                if ( p11 != null ) c.clicsn = p11.Index;
                if ( p13 != null ) c.textva = p13.Index;
                if ( p14 != null ) c.groupb = p14.Index;
                if ( btn.BackgroundAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.BackgroundAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.BackgroundAlignment, out temp);
                        c.imgali = (int)temp;
                    }
                if ( btn.CaptionAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.CtrlAlignment), btn.CaptionAlignment) ) {
                        Source.CtrlAlignment temp = Source.CtrlAlignment.None;
                        Enum.TryParse(btn.CaptionAlignment, out temp);
                        c.textal = (int)temp;
                    }
                if ( btn.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), btn.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(btn.TextAlignment, out temp);
                        c.texsal = (int)temp;
                    }
                CA3D_VEC4 vi = GetVec4(btn.BackgroundMargin);
                CA3D_VEC4 vt = GetVec4(btn.CaptionMargin);
                if ( vi != null ) c.imgmar = vi;
                if ( vt != null ) c.txtmar = vt;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a text label. FontSize, Color, Blend and TextAlignment are written when present,
        /// followed by the wrap, auto-size and effect flags. The string, font and variable are
        /// resolved by name.
        /// </summary>
        static void AddText(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Text txt = item as Text;
                CA3D_TEXT c = (ass as Model.Text).text;
                c.sidx = ScreenIndex;
                if ( txt.FontSize.HasValue ) c.fsize = txt.FontSize.Value;
                if ( txt.Color.HasValue ) c.color = (int)Source.Utils.GetUIntByColor(txt.Color.Value);
                if ( txt.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), txt.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(txt.Blend, out temp);
                        c.blend = (int)temp;
                    }
                if ( txt.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), txt.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(txt.TextAlignment, out temp);
                        c.talign = (int)temp;
                    }
                if ( txt.WrapText.HasValue ) c.wrap = txt.WrapText.Value;
                if ( txt.AutoWidth.HasValue ) c.autow = txt.AutoWidth.Value;
                if ( txt.AutoHeight.HasValue ) c.autoh = txt.AutoHeight.Value;
                if ( txt.EnableEffect.HasValue ) c.effect = txt.EnableEffect.Value;
                var p1 = App.MainWin.resources.GetGameStringList().Where(p => p != null && p.Name == txt.String).FirstOrDefault();
                var p2 = App.MainWin.resources.GetFontList().Where(p => p != null && p.Name == txt.Font).FirstOrDefault();
                var p3 = App.MainWin.resources.GetVariableList().Where(p => p != null && p.Name == txt.Variable).FirstOrDefault();
                if ( p1 != null ) c.@string = p1.Index;
                if ( p2 != null ) c.fontid = p2.Index;
                if ( p3 != null ) c.variable = p3.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a text box. InputType must name a Source.InputType member, and Font,
        /// TextChangeAction and Background are resolved by name.
        /// </summary>
        static void AddTextBox(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                TextBox tbx = item as TextBox;
                CA3D_TEXTBOX c = (ass as TextBoxGame).textbox;
                c.sidx = ScreenIndex;
                if ( tbx.Color.HasValue ) c.colorv = (int)Source.Utils.GetUIntByColor(tbx.Color.Value);
                if ( tbx.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(tbx.BorderColor.Value);
                if ( tbx.BackgroundColor.HasValue ) c.bckcol = (int)Source.Utils.GetUIntByColor(tbx.BackgroundColor.Value);
                if ( tbx.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), tbx.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(tbx.Blend, out temp);
                        c.blendv = (int)temp;
                    }
                if ( tbx.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), tbx.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(tbx.TextAlignment, out temp);
                        c.talign = (int)temp;
                    }
                if ( tbx.InputType != null )
                    if ( Enum.IsDefined(typeof(Source.InputType), tbx.InputType) ) {
                        Source.InputType temp = Source.InputType.Text;
                        Enum.TryParse(tbx.InputType, out temp);
                        c.itypev = (int)temp;
                    }
                if ( tbx.RenderBorder.HasValue ) c.borena = tbx.RenderBorder.Value;
                if ( tbx.RenderBackground.HasValue ) c.reback = tbx.RenderBackground.Value;
                if ( tbx.FontSize.HasValue ) c.fosize = tbx.FontSize.Value;
                if ( tbx.MaxLength.HasValue ) c.mlengt = tbx.MaxLength.Value;
                if ( tbx.BorderThickness.HasValue ) c.borthi = tbx.BorderThickness.Value;
                // Written even when the attribute is absent, so the stored text then takes the
                // property's default value.
                c.textva = tbx.Text;
                var p1 = App.MainWin.resources.GetFontList().Where(p => p != null && p.Name == tbx.Font).FirstOrDefault();
                var p2 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == tbx.TextChangeAction).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == tbx.Background).FirstOrDefault();
                if ( p1 != null ) c.fontid = p1.Index;
                if ( p2 != null ) c.tcacti = p2.Index;
                if ( p3 != null ) c.bcktex = p3.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a list box with the same colour, blend and alignment handling as the text box.
        /// Its TextChangeAction resolves into scacti rather than tcacti.
        /// </summary>
        static void AddListBox(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                ListBox lbx = item as ListBox;
                CA3D_LISTBOX c = (ass as CListBox).listbox;
                c.sidx = ScreenIndex;
                if ( lbx.Color.HasValue ) c.colorv = (int)Source.Utils.GetUIntByColor(lbx.Color.Value);
                if ( lbx.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(lbx.BorderColor.Value);
                if ( lbx.BackgroundColor.HasValue ) c.bckcol = (int)Source.Utils.GetUIntByColor(lbx.BackgroundColor.Value);
                if ( lbx.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), lbx.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(lbx.Blend, out temp);
                        c.blendv = (int)temp;
                    }
                if ( lbx.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), lbx.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(lbx.TextAlignment, out temp);
                        c.talign = (int)temp;
                    }
                if ( lbx.RenderBorder.HasValue ) c.borena = lbx.RenderBorder.Value;
                if ( lbx.RenderBackground.HasValue ) c.reback = lbx.RenderBackground.Value;
                if ( lbx.FontSize.HasValue ) c.fosize = lbx.FontSize.Value;
                if ( lbx.BorderThickness.HasValue ) c.borthi = lbx.BorderThickness.Value;
                var p1 = App.MainWin.resources.GetFontList().Where(p => p != null && p.Name == lbx.Font).FirstOrDefault();
                var p2 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == lbx.TextChangeAction).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == lbx.Background).FirstOrDefault();
                if ( p1 != null ) c.fontid = p1.Index;
                if ( p2 != null ) c.scacti = p2.Index;
                if ( p3 != null ) c.bcktex = p3.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }
        /// <summary>
        /// Writes a combo box, mirroring the list box step for step on the combobox record.
        /// TextChangeAction also lands in scacti here.
        /// </summary>
        static void AddComboBox(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                ComboBox lbx = item as ComboBox;
                CA3D_COMBOBOX c = (ass as CComboBox).combobox;
                c.sidx = ScreenIndex;
                if ( lbx.Color.HasValue ) c.colorv = (int)Source.Utils.GetUIntByColor(lbx.Color.Value);
                if ( lbx.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(lbx.BorderColor.Value);
                if ( lbx.BackgroundColor.HasValue ) c.bckcol = (int)Source.Utils.GetUIntByColor(lbx.BackgroundColor.Value);
                if ( lbx.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), lbx.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(lbx.Blend, out temp);
                        c.blendv = (int)temp;
                    }
                if ( lbx.TextAlignment != null )
                    if ( Enum.IsDefined(typeof(Source.TextAlignment), lbx.TextAlignment) ) {
                        Source.TextAlignment temp = Source.TextAlignment.None;
                        Enum.TryParse(lbx.TextAlignment, out temp);
                        c.talign = (int)temp;
                    }
                if ( lbx.RenderBorder.HasValue ) c.borena = lbx.RenderBorder.Value;
                if ( lbx.RenderBackground.HasValue ) c.reback = lbx.RenderBackground.Value;
                if ( lbx.FontSize.HasValue ) c.fosize = lbx.FontSize.Value;
                if ( lbx.BorderThickness.HasValue ) c.borthi = lbx.BorderThickness.Value;
                var p1 = App.MainWin.resources.GetFontList().Where(p => p != null && p.Name == lbx.Font).FirstOrDefault();
                var p2 = App.MainWin.resources.GetActionsList().Where(p => p != null && p.Name == lbx.TextChangeAction).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == lbx.Background).FirstOrDefault();
                if ( p1 != null ) c.fontid = p1.Index;
                if ( p2 != null ) c.scacti = p2.Index;
                if ( p3 != null ) c.bcktex = p3.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes a video control. File is resolved in the video file list and Texture in the
        /// texture list. Fit, AutoPlay, Loop, Volume, Speed, Color and Blend are copied when
        /// present.
        /// </summary>
        static void AddVideo(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Video vdo = item as Video;
                CA3D_VIDEOCTRL c = (ass as VideoCtrl).videoctrl;
                c.sidx = ScreenIndex;
                if ( vdo.Fit.HasValue ) c.fitsiz = vdo.Fit.Value;
                if ( vdo.AutoPlay.HasValue ) c.auplay = vdo.AutoPlay.Value;
                if ( vdo.Loop.HasValue ) c.loopvi = vdo.Loop.Value;
                if ( vdo.Volume.HasValue ) c.volume = vdo.Volume.Value;
                if ( vdo.Speed.HasValue ) c.speedv = vdo.Speed.Value;
                if ( vdo.Color.HasValue ) c.colorv = (int)Source.Utils.GetUIntByColor(vdo.Color.Value);
                if ( vdo.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), vdo.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(vdo.Blend, out temp);
                        c.blendv = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetVideoFileList().Where(p => p != null && p.Name == vdo.File).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == vdo.Texture).FirstOrDefault();
                if ( p1 != null ) c.vdoidx = p1.Index;
                if ( p2 != null ) c.texidx = p2.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Writes an image. Blend and BlendFunc are checked against the same Blend enum but stored
        /// in separate fields. Shader and Texture are resolved by name.
        /// </summary>
        static void AddImage(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Image img = item as Image;
                CA3D_IMAGE c = (ass as ImageGame).image;
                c.sidx = ScreenIndex;
                if ( img.Fit.HasValue ) c.fitscl = img.Fit.Value;
                if ( img.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), img.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(img.Blend, out temp);
                        c.blendv = (int)temp;
                    }

                if ( img.BlendFunc != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), img.BlendFunc) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(img.BlendFunc, out temp);
                        c.blndfu = (int)temp;
                    }
                if ( img.Color.HasValue ) c.colorv = (int)Source.Utils.GetUIntByColor(img.Color.Value);
                var p1 = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == img.Shader).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == img.Texture).FirstOrDefault();
                if ( p1 != null ) c.progra = p1.Index;
                if ( p2 != null ) c.textur = p2.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }
        /// <summary>
        /// Places or reuses a ViewBox and then makes it the current Parent. CheckChilds then walks
        /// its child elements, and those attach inside it. If no asset results, Parent stays
        /// unchanged, and the children attach to the enclosing container instead.
        /// </summary>
        static void AddViewBox(Control item) {
            Asset ass = AddControlAndSetBase(item);
            if ( ass != null ) {
                Parent = ass as ViewBoxGame;
                ViewBox vbx = item as ViewBox;
                CA3D_VIEWBOX c = Parent.viewbox;
                c.sidx = ScreenIndex;
                if ( vbx.RenderBackground.HasValue ) c.renbac = vbx.RenderBackground.Value;
                if ( vbx.RenderBorder.HasValue ) c.renbor = vbx.RenderBorder.Value;
                if ( vbx.RenderMask.HasValue ) c.renmas = vbx.RenderMask.Value;
                if ( vbx.RenderForeground.HasValue ) c.renfwv = vbx.RenderForeground.Value;
                if ( vbx.SortItems.HasValue ) c.sortit = vbx.SortItems.Value;
                if ( vbx.VerticalScrollEnable.HasValue ) c.vscena = vbx.VerticalScrollEnable.Value;
                if ( vbx.HorizontalScrollEnable.HasValue ) c.hscena = vbx.HorizontalScrollEnable.Value;
                if ( vbx.Zoom.HasValue ) c.zoomva = vbx.Zoom.Value;
                if ( vbx.BorderThickness.HasValue ) c.borthi = vbx.BorderThickness.Value;
                if ( vbx.MaskHeight.HasValue ) c.mashei = vbx.MaskHeight.Value;
                if ( vbx.EffectRadius.HasValue ) c.effrad = vbx.EffectRadius.Value;
                if ( vbx.EffectValue.HasValue ) c.effval = vbx.EffectValue.Value;
                if ( vbx.ScrollVerticalX.HasValue ) c.vscllx = vbx.ScrollVerticalX.Value;
                if ( vbx.ScrollHorizontalY.HasValue ) c.hsclly = vbx.ScrollHorizontalY.Value;
                if ( vbx.ScrollVerticalWidth.HasValue ) c.vscwid = vbx.ScrollVerticalWidth.Value;
                if ( vbx.ScrollHorizontalHeight.HasValue ) c.hschei = vbx.ScrollHorizontalHeight.Value;
                if ( vbx.ScrollVerticalBackgroundWidth.HasValue ) c.vscbwi = vbx.ScrollVerticalBackgroundWidth.Value;
                if ( vbx.ScrollHorizontalBackgroundHeight.HasValue ) c.hscbhe = vbx.ScrollHorizontalBackgroundHeight.Value;
                if ( vbx.ScrollVerticalSpeed.HasValue ) c.vscspd = vbx.ScrollVerticalSpeed.Value;
                if ( vbx.ScrollHorizontalSpeed.HasValue ) c.hscspd = vbx.ScrollHorizontalSpeed.Value;
                if ( vbx.ScrollVerticalMin.HasValue ) c.vscmin = vbx.ScrollVerticalMin.Value;
                if ( vbx.ScrollVerticalMax.HasValue ) c.vscmax = vbx.ScrollVerticalMax.Value;
                if ( vbx.ScrollHorizontalMin.HasValue ) c.hscmin = vbx.ScrollHorizontalMin.Value;
                if ( vbx.ScrollHorizontalMax.HasValue ) c.hscmax = vbx.ScrollHorizontalMax.Value;
                if ( vbx.BackgroundColor.HasValue ) c.baccol = (int)Source.Utils.GetUIntByColor(vbx.BackgroundColor.Value);
                if ( vbx.BorderColor.HasValue ) c.borcol = (int)Source.Utils.GetUIntByColor(vbx.BorderColor.Value);
                if ( vbx.ScrollColor.HasValue ) c.scrcol = (int)Source.Utils.GetUIntByColor(vbx.ScrollColor.Value);
                if ( vbx.Blend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), vbx.Blend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(vbx.Blend, out temp);
                        c.bacble = (int)temp;
                    }
                if ( vbx.BlendFunc != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), vbx.BlendFunc) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(vbx.BlendFunc, out temp);
                        c.bacblf = (int)temp;
                    }
                if ( vbx.ScrollBlend != null )
                    if ( Enum.IsDefined(typeof(Source.Blend), vbx.ScrollBlend) ) {
                        Source.Blend temp = Source.Blend.None;
                        Enum.TryParse(vbx.ScrollBlend, out temp);
                        c.scrble = (int)temp;
                    }
                if ( vbx.EffectType != null )
                    if ( Enum.IsDefined(typeof(Source.ViewBoxEffect), vbx.EffectType) ) {
                        Source.ViewBoxEffect temp = Source.ViewBoxEffect.None;
                        Enum.TryParse(vbx.EffectType, out temp);
                        c.effect = (int)temp;
                    }
                var p1 = App.MainWin.resources.GetShaderList().Where(p => p != null && p.Name == vbx.Shader).FirstOrDefault();
                var p2 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == vbx.Texture).FirstOrDefault();
                var p3 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == vbx.MaskTexture).FirstOrDefault();
                var p4 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == vbx.ScrollVerticalTexture).FirstOrDefault();
                var p5 = App.MainWin.resources.GetTextureList().Where(p => p != null && p.Name == vbx.ScrollHorizontalTexture).FirstOrDefault();
                // ForegroundImage is searched among this screen's images as they exist now. An
                // image declared inside this ViewBox's own children is processed only after this
                // method returns, so a newly created one is not found here.
                var p6 = App.MainWin.resources.GetImageList(ScreenIndex).Where(p => p != null && p.Name == vbx.ForegroundImage).FirstOrDefault();
                if ( p1 != null ) c.progra = p1.Index;
                if ( p2 != null ) c.bactex = p2.Index;
                if ( p3 != null ) c.mastex = p3.Index;
                if ( p4 != null ) c.vsctex = p4.Index;
                if ( p5 != null ) c.hsctex = p5.Index;
                if ( p6 != null ) c.masfor = p6.Index;
                ass.SetClass(new Source.TagClass(c));
            }
        }

        /// <summary>
        /// Parses "x,y" into a vector. Text with exactly two comma-separated parts gives a vector;
        /// null text or any other count gives null. Each part is parsed with the current culture's
        /// number format.
        /// </summary>
        static CA3D_VEC2 GetVec2(string vec) {
            if ( vec != null ) {
                string[] values = vec.Split(',');
                if ( values.Length == 2 ) {
                    CA3D_VEC2 newvec = new CA3D_VEC2();
                    float val = 0;
                    // A failed TryParse sets val to 0, so a bad part becomes 0 rather than keeping
                    // the previous part's value. For example, "3.5,abc" gives (3.5, 0).
                    float.TryParse(values[0], out val);
                    newvec.x = val;
                    float.TryParse(values[1], out val);
                    newvec.y = val;
                    return newvec;
                }
            }
            return null;
        }

        /// <summary>
        /// Parses "x,y,z". For example, "1,2,3" gives (1, 2, 3), while "1,2" and "1,2,3,4" give
        /// null. A part that fails to parse is stored as 0.
        /// </summary>
        static CA3D_VEC3 GetVec3(string vec) {
            if ( vec != null ) {
                string[] values = vec.Split(',');
                if ( values.Length == 3 ) {
                    CA3D_VEC3 newvec = new CA3D_VEC3();
                    float val = 0;
                    float.TryParse(values[0], out val);
                    newvec.x = val;
                    float.TryParse(values[1], out val);
                    newvec.y = val;
                    float.TryParse(values[2], out val);
                    newvec.z = val;
                    return newvec;
                }
            }
            return null;
        }

        /// <summary>
        /// Parses "x,y,z,w", which is used for margins. For example, "5,5,10,10" gives (5, 5, 10,
        /// 10). Any other part count gives null, and a part that fails to parse is stored as 0.
        /// </summary>
        static CA3D_VEC4 GetVec4(string vec) {
            if ( vec != null ) {
                string[] values = vec.Split(',');
                if ( values.Length == 4 ) {
                    CA3D_VEC4 newvec = new CA3D_VEC4();
                    float val = 0;
                    float.TryParse(values[0], out val);
                    newvec.x = val;
                    float.TryParse(values[1], out val);
                    newvec.y = val;
                    float.TryParse(values[2], out val);
                    newvec.z = val;
                    float.TryParse(values[3], out val);
                    newvec.w = val;
                    return newvec;
                }
            }
            return null;
        }
    }
}
