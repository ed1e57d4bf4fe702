/*
 * Serializes one screen and its controls into XML-like markup. Only the fields that differ from a
 * default instance of the same control kind are written as attributes. Init must run before
 * Convert, because most Default fields are assigned only there and every Add method compares
 * against them. Convert resets the shared Code buffer and ScreenIndex, then writes the Screen tag
 * and walks the children through CheckChilds. CheckChilds dispatches each child to an Add method
 * that writes one element, and ViewBoxes recurse into their own children. Every Add method reads
 * fields by reflection from an XMLMap table and turns each value into attribute text through
 * ConvertType.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZalmeTor.Source;
using System.Text;
using System.Data;
using CCodeEditorLib;
using ZalmeTor.Model;
using System;
using CA3DCLR;

namespace ZalmeTor.XmlConvertor
{
public static class XMLConvertor {

    /// <summary>
    /// Builds one baseline per control kind, usually by constructing a game object with zero or
    /// empty arguments and keeping its inner struct. Screen and ViewBox come from GetSampleClass,
    /// and buttons come from InitSampleClass per ButtonType. Whatever these baselines hold is
    /// treated as "not worth writing" by the Add methods.
    /// </summary>
    public static void Init() {
       DefaultScreen = ScreenGame.GetSampleClass();
       KeyboardGame keyboardGame = new KeyboardGame(0, KeyName.UNKNOWN, 0, 0, 0, 0, 0, 0, 0);
       DefaultKeyboard = keyboardGame.keyboard;

       MouseGame mouseGame = new MouseGame(0, MouseState.Move, 0, 0, 0, 0, 0);
       DefaultMouse = mouseGame.mouse;

       Timer2D timerGame = new Timer2D(0, 0, 0, 0, 0);
       DefaultTimer = timerGame.timer;

       Animate2D animate2DGame = new Animate2D(0, 0, 0, 0, 0);
       DefaultAnimate = animate2DGame.animate;

       Text textGame = new Text(0, "", 0, 0, 0, 0);
       DefaultText = textGame.text;

       TextBoxGame textBoxGame = new TextBoxGame(0, "", 0, 0, 0, 0);
       DefaultTextBox = textBoxGame.textbox;

        // ListBox, ComboBox and VideoCtrl baselines are not assigned here: the existing instances
        // created with the fields are passed to MainWindow.EVNEBEX, so those fields must already
        // be non-null.
        MainWindow.EVNEBEX.GetListBoxCtrl(-1, 0, DefaultListBox);

        MainWindow.EVNEBEX.GetComboBoxCtrl(-1, 0, DefaultComboBox);

        MainWindow.EVNEBEX.GetVideoCtrl_CA3D(-1, 0, DefaultVideoCtrl);

        ImageGame imageGame = new ImageGame(0, "", 0, 0, 0, 0);
        DefaultImage = imageGame.image;

        ProgressBarGame progressBarGame = new ProgressBarGame(0, "", 0, 0, 0, 0);
        DefaultProgressbar = progressBarGame.progressbar;

        Slider sliderGame = new Slider(0, "", 0, 0, 0, 0);
        DefaultSlider = sliderGame.slider;

        JoystickButton joystickGame = new JoystickButton(0, "", 0, 0, 0, 0);
        DefaultJoystick = joystickGame.joybutton;

        SoundCtrlGame soundctrlGame = new SoundCtrlGame(0, "", 0, 0, 0, 0);
        DefaultSound = soundctrlGame.soundctrl;

        // The four button variants get separate baselines built with their own ButtonType. A
        // checkbox is therefore compared against a default checkbox, not against a default button.
        ButtonGame ButtonGame = new ButtonGame(0, "", 0, 0, 0, 0, ButtonType.Button);
        DefaultButton = ButtonGame.InitSampleClass();

        ButtonGame = new ButtonGame(0, "", 0, 0, 0, 0, ButtonType.CheckBox);
        DefaultCheckBox = ButtonGame.InitSampleClass();

        ButtonGame = new ButtonGame(0, "", 0, 0, 0, 0, ButtonType.OnOff);
        DefaultOnOff = ButtonGame.InitSampleClass();

        ButtonGame = new ButtonGame(0, "", 0, 0, 0, 0, ButtonType.Link);
        DefaultLink = ButtonGame.InitSampleClass();
        
        DefaultViewBox = ViewBoxGame.GetSampleClass();
    }

    /// <summary>
    /// Returns the complete markup for one screen as a string. The order matters: ScreenIndex must
    /// be set before any attribute is converted, because FieldText uses it for screen-scoped
    /// lookups.
    /// </summary>
    public static string Convert(ScreenGame Screen, CodeEditor Editor) {
        ScreenIndex = Screen.Index;
         // A fresh buffer per call means each returned string holds only this screen, and any
         // previous output in Code is dropped.
         Code = new StringBuilder();
         // The children are taken in sequential order, and that order is the order of the elements
         // in the output.
         List<Asset> AllChild = Screen.GetChildListSequential();

         AddScreen(Screen);
         CheckChilds(AllChild);
         // AddScreen leaves the Screen element open, so it is closed only after all children,
         // including nested ViewBox content, have been appended.
         Code.AppendLine("</Screen>");

      return Code.ToString();
 
    }

    /// <summary>
    /// Appends one element per asset in list order. Asset types with no case here, such as
    /// resource-only types, are skipped without output.
    /// </summary>
    private static void CheckChilds(List<Asset> Childs) {

            foreach (var item in Childs) {
                    switch (item.AssetType) {
                        case ResourceType.Text:
                        AddText(item);
                        break;
                        case ResourceType.Image:
                        AddImage(item);
                        break;
                        // All four button-like resource types go through one check, and the
                        // element written is chosen by the button's own GetButtonType, not by
                        // AssetType.
                        case ResourceType.Button:
                        case ResourceType.CheckBox:
                        case ResourceType.OnOff:
                        case ResourceType.Link:
                        CheckButtonType(item);
                        break;
                        case ResourceType.ProgressBar:
                        AddProgressbar(item);
                        break;
                        case ResourceType.Slider:
                        AddSlider(item);
                        break;
                        case ResourceType.JoystickButton:
                        AddJoystickButton(item);
                        break;
                        case ResourceType.SoundCtrl:
                        AddSoundCtrl(item);
                        break;
                        case ResourceType.ViewBox:
                        AddViewBox(item);
                        break;
                        case ResourceType.TextBox:
                        AddTextBox(item);
                        break;
                        case ResourceType.ListBox:
                        AddListBox(item);
                        break;
                        case ResourceType.ComboBox:
                        AddComboBox(item);
                        break;
                        case ResourceType.VideoCtrl:
                        AddVideoCtrl(item);
                        break;
                        case ResourceType.Keyboard:
                        AddKeyboard(item);
                        break;
                        case ResourceType.Mouse:
                        AddMouse(item);
                        break;
                        case ResourceType.Timer2D:
                        AddTimer2D(item);
                        break;
                        case ResourceType.Animate2D:
                        AddAnimate2D(item);
                        break;
                    }

                }
        }

        /// <summary>
        /// Maps a button's own type to its writer; a ButtonType outside these four cases writes
        /// nothing.
        /// </summary>
        private static void CheckButtonType(Asset item) {
            switch ((item as ButtonGame).GetButtonType()) {
                case ButtonType.Button:
                AddButton(item);
                break;
                case ButtonType.CheckBox:
                AddCheckBox(item);
                break;
                case ButtonType.OnOff:
                AddOnOff(item);
                break;
                case ButtonType.Link:
                AddLink(item);
                break;
            }
        }

        /// <summary>
        /// Attribute text for a field value, with quotes, ampersands and angle brackets escaped.
        /// </summary>
        private static string ConvertType(object item, Xml.Map map) {
            return System.Security.SecurityElement.Escape(FieldText(item, map));
        }

        /// <summary>
        /// Turns a field value into attribute text. Floats are checked before the map type and
        /// are written in the invariant culture, without group separators.
        /// </summary>
        private static string FieldText(object item, Xml.Map map) {
            
            // Any float field takes this path whatever its map Type says, so it never reaches the
            // switch below; for example 0.5 is written "0.5" even where the current culture uses a
            // comma.
            if(item.GetType()== typeof(float)) return ((float)item).ToString(System.Globalization.CultureInfo.InvariantCulture);
            switch (map.Type) {
                case ResourceType.Color:
                // Colors stored as int are written as '#' followed by the text
                // Utils.GetHexaColorByInt returns.
                return "#" + Utils.GetHexaColorByInt((int)item);
                case ResourceType.Blend:
                // Enum-typed entries are cast to their enum, so ToString yields the member name
                // instead of the stored number.
                return ((Blend)item).ToString();
                case ResourceType.Animate2DType:
                return ((Animate2DType)item).ToString();
                case ResourceType.Alignment:
                return ((CtrlAlignment)item).ToString();
                case ResourceType.TextAlignment:
                return ((TextAlignment)item).ToString();
                case ResourceType.MouseState:
                return ((MouseState)item).ToString();
                case ResourceType.KeyboardKey:
                return ((KeyName)item).ToString();
                case ResourceType.Visibility:
                return ((VisibilityCtrl)item).ToString();
                case ResourceType.InputType:
                return ((InputType)item).ToString();
                case ResourceType.SoundType:
                return ((SoundType)item).ToString();
                case ResourceType.ViewBoxEffect:
                return ((ViewBoxEffect)item).ToString();
                case ResourceType.ScreenEffect:
                return ((ScreenEffect)item).ToString();
                case ResourceType.Vector:
                return item.ToString();
                case ResourceType.Action:
                // For id-based resource references, an id of zero or below yields null without a
                // lookup, and an id with no matching resource yields null through ?.; otherwise
                // the resource's Name replaces the id, so an Action id of 3 is written as the name
                // of action 3.
                return (int)item > 0 ? App.MainWin.resources.GetAction((int)item)?.Name : null;
                case ResourceType.GameString:
                return (int)item > 0 ? App.MainWin.resources.GetGameString((int)item)?.Name : null;
                case ResourceType.Texture:
                return (int)item > 0 ? App.MainWin.resources.GetTexture((int)item)?.Name : null;
                case ResourceType.Shader:
                return (int)item > 0 ? App.MainWin.resources.GetShader((int)item)?.Name : null;
                case ResourceType.Variable:
                return (int)item > 0 ? App.MainWin.resources.GetVariable((int)item)?.Name : null;
                case ResourceType.Font:
                return (int)item > 0 ? App.MainWin.resources.GetFont((int)item)?.Name : null;
                case ResourceType.SoundFile:
                return (int)item > 0 ? App.MainWin.resources.GetSoundFile((int)item)?.Name : null;
                case ResourceType.Control:
                // Control references carry both an index and a type; the type is cast to
                // ControlType and the lookup is scoped to ScreenIndex, so the name is resolved
                // among the controls of the screen Convert is processing.
                return ((CA3D_CTRLINDEX)item).index > 0 ? App.MainWin.resources.GetControlObject( ((CA3D_CTRLINDEX)item).index, ScreenIndex, (ControlType)((CA3D_CTRLINDEX)item).type)?.Name : null;
                case ResourceType.Button:
                // Buttons and images are also resolved per screen through ScreenIndex, unlike the
                // global resources above.
                return (int)item > 0 ? App.MainWin.resources.GetButton((int)item, ScreenIndex)?.Name: null;
                case ResourceType.Image:
                return (int)item > 0 ? App.MainWin.resources.GetImage((int)item, ScreenIndex)?.Name: null;
              
            }

            // Map types not listed above, such as plain ints and bools, fall back to the value's
            // own ToString; an int 12 becomes "12" and a bool true becomes "True".
            return item.ToString();
            
        }


    /// <summary>
    /// Index of the screen being converted; Convert sets it and FieldText reads it for Control,
    /// Button and Image lookups.
    /// </summary>
    private static int ScreenIndex=0;
    /// <summary>
    /// These three are created when the class loads because Init passes the existing instances to
    /// MainWindow.EVNEBEX instead of assigning new ones.
    /// </summary>
    private static CA3D_LISTBOX DefaultListBox = new CA3D_LISTBOX();
    private static CA3D_COMBOBOX DefaultComboBox = new CA3D_COMBOBOX();
    private static CA3D_VIDEOCTRL DefaultVideoCtrl = new CA3D_VIDEOCTRL();
    /// <summary>
    /// Baselines below stay null until Init assigns them, and each Add method reads the same field
    /// from its baseline.
    /// </summary>
    private static CA3D_SCREEN DefaultScreen;
    private static CA3D_KEYBOARD DefaultKeyboard;
    private static CA3D_MOUSE DefaultMouse;
    private static CA3D_TIMER2D DefaultTimer;
    private static CA3D_ANIMATE2D DefaultAnimate;
    private static CA3D_TEXT DefaultText;
    private static CA3D_TEXTBOX DefaultTextBox;
    private static CA3D_IMAGE DefaultImage;
    private static CA3D_PROGRESSBAR DefaultProgressbar;
    private static CA3D_SLIDER DefaultSlider;
    private static CA3D_JOYSTICKBUTTON DefaultJoystick;
    private static CA3D_SOUNDCTRL DefaultSound;
    private static CA3D_BUTTON DefaultButton;
    private static CA3D_BUTTON DefaultLink;
    private static CA3D_BUTTON DefaultOnOff;
    private static CA3D_BUTTON DefaultCheckBox;
    private static CA3D_VIEWBOX DefaultViewBox;
    /// <summary>
    /// Shared output buffer: Convert replaces it, and every Add method appends complete lines to
    /// it.
    /// </summary>
    private static StringBuilder Code;

    /// <summary>
    /// Writes the opening Screen tag with one attribute per ScreenMap entry whose value differs
    /// from DefaultScreen. The closing tag is written by Convert.
    /// </summary>
    private static void AddScreen(ScreenGame Screen) {

            string Tags = "";

            CA3D_SCREEN ce = Screen.GetClass() as CA3D_SCREEN;

            foreach (var item in Xml.XMLMap.ScreenMap) {

                // GetField with only a name finds public fields, so each map key must be the exact
                // name of a public field on the screen's type.
                System.Reflection.FieldInfo info = ce.GetType().GetField(item.Key);
                object value = info.GetValue(ce);

                // Equality is judged on ToString text, so a field that reads 640 where the default
                // reads 0 adds the entry's Name with "640", while values with identical text are
                // omitted.
                if (info.GetValue(DefaultScreen).ToString() != value.ToString()) {
                    Tags += $" {item.Value.Name}=\"{ConvertType(value, item.Value)}\"";
                }
            }

            Code.AppendLine($"<Screen{Tags} >");
           
        }

        /// <summary>
        /// Returns the attributes every control shares: Name first, then each BaseMap field that
        /// differs. Here source is the baseline and destination is the control being written, and
        /// the caller must pass a baseline of the same kind as the control.
        /// </summary>
        private static string GetBaseProperties(string Name, CA3D_CONTROL source, CA3D_CONTROL destination) {

            // Name is always written, even when empty, and is escaped directly because it does not
            // go through ConvertType.
            string Tags = $" Name=\"{System.Security.SecurityElement.Escape(Name)}\"";

              foreach (var item in Xml.XMLMap.BaseMap) {

                // The FieldInfo comes from the control's type and is then applied to the baseline
                // too, so both objects must have that field.
                System.Reflection.FieldInfo info = destination.GetType().GetField(item.Key);
                object value = info.GetValue(destination);

                if (info.GetValue(source).ToString() != value.ToString()) {
                    Tags +=  $" {item.Value.Name}=\"{ConvertType(value, item.Value)}\"";
                }
            }
            return Tags;

            }

         /// <summary>
         /// Writes a self-closing Keyboard element: the shared attributes first, then the
         /// KeyboardMap fields that differ from DefaultKeyboard. The remaining Add methods follow
         /// this same pattern with their own map, baseline and element name.
         /// </summary>
         private static void AddKeyboard(Asset item) {

            string Tags = "";
            CA3D_KEYBOARD ctr = item.GetClass() as CA3D_KEYBOARD;
            Tags += GetBaseProperties(item.Name, DefaultKeyboard, ctr);

            foreach (var map_item in Xml.XMLMap.KeyboardMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultKeyboard).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            // The element is self-closing because a keyboard has no children in this output.
            Code.AppendLine($"<Keyboard{Tags} />");
           
        }

         private static void AddMouse(Asset item) {

            string Tags = "";
            CA3D_MOUSE ctr = item.GetClass() as CA3D_MOUSE;
            Tags += GetBaseProperties(item.Name, DefaultMouse, ctr);

            foreach (var map_item in Xml.XMLMap.MouseMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultMouse).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<Mouse{Tags} />");
           
        }

        /// <summary>
        /// The element name Timer differs from the Timer2D resource type name.
        /// </summary>
        private static void AddTimer2D(Asset item) {

            string Tags = "";
            CA3D_TIMER2D ctr = item.GetClass() as CA3D_TIMER2D;
            Tags += GetBaseProperties(item.Name, DefaultTimer, ctr);

            foreach (var map_item in Xml.XMLMap.Timer2DMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultTimer).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<Timer{Tags} />");
        }

        /// <summary>
        /// Writes an Animate element for Animate2D assets, comparing against DefaultAnimate with
        /// Animate2DMap.
        /// </summary>
        private static void AddAnimate2D(Asset item) {

            string Tags = "";
            CA3D_ANIMATE2D ctr = item.GetClass() as CA3D_ANIMATE2D;

            // If GetClass does not return a CA3D_ANIMATE2D, no element is written at all.
            if (ctr != null)
            {

                Tags += GetBaseProperties(item.Name, DefaultAnimate, ctr);
                foreach (var map_item in Xml.XMLMap.Animate2DMap)
                {

                    System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                    object value = info.GetValue(ctr);

                    if (info.GetValue(DefaultAnimate).ToString() != value.ToString())
                    {
                        Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                    }
                }
                Code.AppendLine($"<Animate{Tags} />");
            }

        }

         
        /// <summary>
        /// Writes a Text element using TextMap against DefaultText.
        /// </summary>
        private static void AddText(Asset item) {

            string Tags = "";
            CA3D_TEXT ctr = item.GetClass() as CA3D_TEXT;
            Tags += GetBaseProperties(item.Name, DefaultText, ctr);

            foreach (var map_item in Xml.XMLMap.TextMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultText).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<Text{Tags} />");
        }

        /// <summary>
        /// Writes a TextBox element using TextBoxMap against DefaultTextBox.
        /// </summary>
        private static void AddTextBox(Asset item) {

            string Tags = "";
            CA3D_TEXTBOX ctr = item.GetClass() as CA3D_TEXTBOX;
            Tags += GetBaseProperties(item.Name, DefaultTextBox, ctr);

            foreach (var map_item in Xml.XMLMap.TextBoxMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultTextBox).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<TextBox{Tags} />");
        }
         /// <summary>
         /// Writes a ListBox element; the baseline is the instance that Init passed to
         /// MainWindow.EVNEBEX.
         /// </summary>
         private static void AddListBox(Asset item) {

            string Tags = "";
            CA3D_LISTBOX ctr = item.GetClass() as CA3D_LISTBOX;
            Tags += GetBaseProperties(item.Name, DefaultListBox, ctr);

            foreach (var map_item in Xml.XMLMap.ListBoxMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultListBox).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<ListBox{Tags} />");
        }
        /// <summary>
        /// Writes a ComboBox element; the baseline is the instance that Init passed to
        /// MainWindow.EVNEBEX.
        /// </summary>
        private static void AddComboBox(Asset item) {

            string Tags = "";
            CA3D_COMBOBOX ctr = item.GetClass() as CA3D_COMBOBOX;
            Tags += GetBaseProperties(item.Name, DefaultComboBox, ctr);

            foreach (var map_item in Xml.XMLMap.ComboBoxMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultComboBox).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }
            Code.AppendLine($"<ComboBox{Tags} />");
        }

         /// <summary>
         /// Writes the video control under the shorter element name Video, comparing against the
         /// DefaultVideoCtrl instance set up in Init.
         /// </summary>
         private static void AddVideoCtrl(Asset item) {

            string Tags = "";
            CA3D_VIDEOCTRL ctr = item.GetClass() as CA3D_VIDEOCTRL;
            Tags += GetBaseProperties(item.Name, DefaultVideoCtrl, ctr);

            foreach (var map_item in Xml.XMLMap.VideoCtrlMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultVideoCtrl).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }
            Code.AppendLine($"<Video{Tags} />");
        }

         /// <summary>
         /// Writes an Image element using ImageMap against DefaultImage.
         /// </summary>
         private static void AddImage(Asset item) {

            string Tags = "";
            CA3D_IMAGE ctr = item.GetClass() as CA3D_IMAGE;
            Tags += GetBaseProperties(item.Name, DefaultImage, ctr);

            foreach (var map_item in Xml.XMLMap.ImageMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultImage).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<Image{Tags} />");
        }

        /// <summary>
        /// Writes a Button element with ButtonMap against the plain-button baseline.
        /// </summary>
        private static void AddButton(Asset item) {

            string Tags = "";
            CA3D_BUTTON ctr = item.GetClass() as CA3D_BUTTON;
            Tags += GetBaseProperties(item.Name, DefaultButton, ctr);

            foreach (var map_item in Xml.XMLMap.ButtonMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultButton).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<Button{Tags} />");
        }

        /// <summary>
        /// CheckBox uses the same ButtonMap and struct type as Button but compares against
        /// DefaultCheckBox, so fields that a default checkbox already has are not repeated.
        /// </summary>
        private static void AddCheckBox(Asset item) {

            string Tags = "";
            CA3D_BUTTON ctr = item.GetClass() as CA3D_BUTTON;
            Tags += GetBaseProperties(item.Name, DefaultCheckBox, ctr);

            foreach (var map_item in Xml.XMLMap.ButtonMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultCheckBox).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }
             Code.AppendLine($"<CheckBox{Tags} />");
           
        }
        /// <summary>
        /// Writes an OnOff element from ButtonMap against the OnOff baseline.
        /// </summary>
        private static void AddOnOff(Asset item) {

            string Tags = "";
            CA3D_BUTTON ctr = item.GetClass() as CA3D_BUTTON;
            Tags += GetBaseProperties(item.Name, DefaultOnOff, ctr);

            foreach (var map_item in Xml.XMLMap.ButtonMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultOnOff).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }
            Code.AppendLine($"<OnOff{Tags} />");
        }

        /// <summary>
        /// Writes a Link element from ButtonMap against the Link baseline.
        /// </summary>
        private static void AddLink(Asset item) {

            string Tags = "";
            CA3D_BUTTON ctr = item.GetClass() as CA3D_BUTTON;
            Tags += GetBaseProperties(item.Name, DefaultLink, ctr);

            foreach (var map_item in Xml.XMLMap.ButtonMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultLink).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }
            Code.AppendLine($"<Link{Tags} />");

        }

        /// <summary>
        /// Writes a Progressbar element using ProgressbarMap against DefaultProgressbar.
        /// </summary>
        private static void AddProgressbar(Asset item) {

            string Tags = "";
            CA3D_PROGRESSBAR ctr = item.GetClass() as CA3D_PROGRESSBAR;
            Tags += GetBaseProperties(item.Name, DefaultProgressbar, ctr);

            foreach (var map_item in Xml.XMLMap.ProgressbarMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultProgressbar).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<Progressbar{Tags} />");
        }
        /// <summary>
        /// Writes a Slider element using SliderMap against DefaultSlider.
        /// </summary>
        private static void AddSlider(Asset item) {

            string Tags = "";
            CA3D_SLIDER ctr = item.GetClass() as CA3D_SLIDER;
            Tags += GetBaseProperties(item.Name, DefaultSlider, ctr);

            foreach (var map_item in Xml.XMLMap.SliderMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultSlider).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }
            Code.AppendLine($"<Slider{Tags} />");
        }
         /// <summary>
         /// JoystickButton assets are written under the element name Joystick.
         /// </summary>
         private static void AddJoystickButton(Asset item) {

            string Tags = "";
            CA3D_JOYSTICKBUTTON ctr = item.GetClass() as CA3D_JOYSTICKBUTTON;
            Tags += GetBaseProperties(item.Name, DefaultJoystick, ctr);

            foreach (var map_item in Xml.XMLMap.JoystickButtonMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultJoystick).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }
            Code.AppendLine($"<Joystick{Tags} />");
        }


        /// <summary>
        /// SoundCtrl assets are written under the element name Sound, comparing against
        /// DefaultSound.
        /// </summary>
        private static void AddSoundCtrl(Asset item) {

            string Tags = "";
            CA3D_SOUNDCTRL ctr = item.GetClass() as CA3D_SOUNDCTRL;
            Tags += GetBaseProperties(item.Name, DefaultSound, ctr);

            foreach (var map_item in Xml.XMLMap.SoundCtrlMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultSound).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            Code.AppendLine($"<Sound{Tags} />");
        }

    /// <summary>
    /// Writes a ViewBox as an open element with its own children nested inside. This is the only
    /// place the output nests below the Screen level.
    /// </summary>
    private static void AddViewBox(Asset item) {

            string Tags = "";
            CA3D_VIEWBOX ctr = item.GetClass() as CA3D_VIEWBOX;
            Tags += GetBaseProperties(item.Name, DefaultViewBox, ctr);

            foreach (var map_item in Xml.XMLMap.ViewBoxMap) {

                System.Reflection.FieldInfo info = ctr.GetType().GetField(map_item.Key);
                object value = info.GetValue(ctr);

                if (info.GetValue(DefaultViewBox).ToString() != value.ToString()) {
                    Tags += $" {map_item.Value.Name}=\"{ConvertType(value, map_item.Value)}\"";
                }
            }

            // Unlike the other controls, the tag is left open so that the children can be written
            // inside it.
            Code.AppendLine($"<ViewBox{Tags} >");
                 // GetChildList returns only this ViewBox's children, and CheckChilds may call
                 // back into AddViewBox, so nested ViewBoxes produce nested elements.
                 List<Asset> Childs = (item as ViewBoxGame).GetChildList();
                 CheckChilds(Childs);
            // The closing tag must follow the recursive call, so that all nested content lands
            // between the open and close tags.
            Code.AppendLine("</ViewBox>");
    }
    }
}
