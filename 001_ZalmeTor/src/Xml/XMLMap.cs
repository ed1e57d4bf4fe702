/*
 * Builds lookup tables that turn the short attribute keys used in the XML layout data into a
 * target property name and a ResourceType category, with one static dictionary per control or
 * behaviour kind. The dictionaries start empty and are filled only when Init runs its private Add
 * methods in sequence. Each entry is a Map built from a property name and a ResourceType member,
 * so a reader can go from a raw attribute key to the name it sets and the kind of value it holds.
 * The same key may appear in several dictionaries with different meanings, so a lookup only makes
 * sense against the dictionary that matches the element being read.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
	/// <summary>
	/// Holds only static state, so every caller in the process shares these tables. Nothing here is
	/// ever cleared, so the contents stay as they were after the first Init.
	/// </summary>
	public static class XMLMap
	{
		/// <summary>
		/// Each field is a public, writable Dictionary that uses the default ordinal,
		/// case-sensitive string comparer. "tagscr" matches, but "TagScr" finds nothing. Before
		/// Init runs, every lookup misses, because the field initializers only create empty
		/// dictionaries.
		/// </summary>
		public static Dictionary<string, Map> ScreenMap = new Dictionary<string, Map>();
		/// <summary>
		/// Holds the keys shared by positioned elements: position, size, the percentage variants,
		/// flip, visibility, alignment and margin. The per-kind maps below do not repeat most of
		/// these keys.
		/// </summary>
		public static Dictionary<string, Map> BaseMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> TextMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> TextBoxMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> ListBoxMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> ComboBoxMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> VideoCtrlMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> ImageMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> ButtonMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> JoystickButtonMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> ProgressbarMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> SliderMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> SoundCtrlMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> ViewBoxMap = new Dictionary<string, Map>();

		/// <summary>
		/// These four tables cover input and timing behaviours rather than drawn controls. Their
		/// entries are mostly actions and typed values, not textures or colours.
		/// </summary>
		public static Dictionary<string, Map> KeyboardMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> MouseMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> Timer2DMap = new Dictionary<string, Map>();
		public static Dictionary<string, Map> Animate2DMap = new Dictionary<string, Map>();


		/// <summary>
		/// Every table is filled through Dictionary.Add, which throws ArgumentException on a key it
		/// already holds. A second call to Init would therefore fail on the first key of
		/// AddScreenMap, so Init must run exactly once, before any lookup. Dictionary is not safe
		/// for concurrent writes, so Init should finish before other threads read these fields.
		/// </summary>
		public static void Init()
		{
			// Each call below adds keys to its own dictionary, so the relative order of the calls
			// does not change which lookups succeed.
			AddScreenMap();
			AddBaseMap();

			// These calls fill the input and timing tables. None of them depends on the control
			// tables that come later.
			AddKeyboardMap();
			AddMouseMap();
			AddTimer2DMap();
			AddAnimate2DMap();

			// These calls fill the content-bearing controls: text, text input, lists, combo boxes,
			// video, images and sound.
			AddTextMap();
			AddTextBoxMap();
			AddListBoxMap();
			AddComboBoxMap();
			AddVideoCtrlMap();
			AddImageMap();
			AddSoundCtrlMap();

			// These calls fill the interactive and container controls. The button and view box
			// tables hold the largest groups of keys in the file.
			AddJoystickButtontMap();
			AddProgressbartMap();
			AddSliderMap();
			AddButtonMap();
			AddViewBoxMap();
		}


		#region MapFunction
		/// <summary>
		/// Sorts screen-level keys into plain values, such as flags, timing and speeds, and
		/// references to other resources, such as actions, a button, a texture, screen effects and
		/// a colour.
		/// </summary>
		private static void AddScreenMap()
		{
			// Both "tagscr" here and "tagval" in BaseMap resolve to the name "Tag", but through
			// different keys. A screen element and a positioned element therefore tag themselves
			// with different attribute spellings.
			ScreenMap.Add("tagscr", new Map("Tag", ResourceType.Value));
			ScreenMap.Add("enable", new Map("Enable", ResourceType.Value));
			ScreenMap.Add("gscree", new Map("LevelScreen", ResourceType.Value));
			ScreenMap.Add("tuback", new Map("TouchBack", ResourceType.Value));
			ScreenMap.Add("diacro", new Map("DisplayActionRunOnce", ResourceType.Value));
			ScreenMap.Add("renbac", new Map("RenderBackground", ResourceType.Value));
			ScreenMap.Add("distim", new Map("ActionTime", ResourceType.Value));
			ScreenMap.Add("enefsp", new Map("EnterSpeed", ResourceType.Value));
			ScreenMap.Add("exefsp", new Map("ExitSpeed", ResourceType.Value));

			// From here on, the entries carry non-Value categories. The ResourceType tells the
			// caller which kind of resource the attribute refers to, not just a raw value.
			ScreenMap.Add("disact", new Map("DisplayAction", ResourceType.Action));
			ScreenMap.Add("prepea", new Map("LoadAction", ResourceType.Action));
			ScreenMap.Add("backbt", new Map("BackButton", ResourceType.Button));
			ScreenMap.Add("backgr", new Map("Background", ResourceType.Texture));
			ScreenMap.Add("entref", new Map("EnterEffect", ResourceType.ScreenEffect));
			ScreenMap.Add("exitef", new Map("ExitEffect", ResourceType.ScreenEffect));
			ScreenMap.Add("backco", new Map("BackColor", ResourceType.Color));
		}
		
		/// <summary>
		/// The keys are shorter than in the other tables, often one or two letters, and are matched
		/// exactly. Looking up "X" instead of "x" misses.
		/// </summary>
		private static void AddBaseMap()
		{
			// "x", "y", "w" and "h" map to absolute X, Y, Width and Height. The next group maps
			// the same four quantities under the percentage-named properties, so one element can
			// carry both forms.
			BaseMap.Add("x", new Map("X", ResourceType.Value));
			BaseMap.Add("y", new Map("Y", ResourceType.Value));
			BaseMap.Add("w", new Map("Width", ResourceType.Value));
			BaseMap.Add("h", new Map("Height", ResourceType.Value));
			// Property names such as "XPerPrecent" are returned exactly as spelled here. Any code
			// that matches on the returned name must use the same spelling.
			BaseMap.Add("xp", new Map("XPerPrecent", ResourceType.Value));
			BaseMap.Add("yp", new Map("YPerPrecent", ResourceType.Value));
			BaseMap.Add("wp", new Map("WidthPerPrecent", ResourceType.Value));
			BaseMap.Add("hp", new Map("HeightPerPrecent", ResourceType.Value));
			BaseMap.Add("lock", new Map("Lock", ResourceType.Value));
			BaseMap.Add("flipv", new Map("FilpVertically", ResourceType.Value));
			BaseMap.Add("fliph", new Map("FilpHorizontally", ResourceType.Value));
			BaseMap.Add("lhand", new Map("LeftHanded", ResourceType.Value));
			BaseMap.Add("enable", new Map("Enable", ResourceType.Value));
			BaseMap.Add("effect", new Map("Effect", ResourceType.Value));
			BaseMap.Add("visible", new Map("Visibile", ResourceType.Value));
			BaseMap.Add("mhp", new Map("MarginHorizontallyPerPrecent", ResourceType.Value));
			BaseMap.Add("mvp", new Map("MarginVerticallyPerPrecent", ResourceType.Value));

			// These entries carry their own categories, Visibility, Alignment and Vector. The
			// remaining BaseMap entries are Value, apart from "margin", which is a Vector.
			BaseMap.Add("vstatus", new Map("VisibilityStatus", ResourceType.Visibility));
			BaseMap.Add("alignm", new Map("Alignment", ResourceType.Alignment));
			// In BaseMap, "degree" maps to "Rotation", while in Animate2DMap the same key maps to
			// "Degree". For example, a lookup of "degree" gives Rotation or Degree depending on
			// which dictionary is asked.
			BaseMap.Add("degree", new Map("Rotation", ResourceType.Value));
			BaseMap.Add("tagval", new Map("Tag", ResourceType.Value));
			BaseMap.Add("center", new Map("Center", ResourceType.Value));
			BaseMap.Add("margin", new Map("Margin", ResourceType.Vector));
		}

		/// <summary>
		/// "keycod" is the only entry typed as KeyboardKey. The other three bind actions under the
		/// names ActionUp, ActionDown and ActionPress.
		/// </summary>
		private static void AddKeyboardMap()
		{
			KeyboardMap.Add("keycod", new Map("Key", ResourceType.KeyboardKey));
			KeyboardMap.Add("upacti", new Map("ActionUp", ResourceType.Action));
			KeyboardMap.Add("dowact", new Map("ActionDown", ResourceType.Action));
			KeyboardMap.Add("prsact", new Map("ActionPress", ResourceType.Action));
		}

		/// <summary>
		/// Holds just two entries: a MouseState and the Action it is paired with.
		/// </summary>
		private static void AddMouseMap()
		{
			MouseMap.Add("mstate", new Map("State", ResourceType.MouseState));
			// "action" recurs across MouseMap, Timer2DMap, Animate2DMap, SliderMap and
			// JoystickButtonMap, always as ResourceType.Action under the name "Action". Because
			// each table is a separate dictionary, the shared key never collides.
			MouseMap.Add("action", new Map("Action", ResourceType.Action));
		}

		/// <summary>
		/// Mixes plain values, an action and a GameString with its Format value. "Format" is typed
		/// as Value, not GameString.
		/// </summary>
		private static void AddTimer2DMap()
		{
			Timer2DMap.Add("onceru", new Map("Once", ResourceType.Value));
			Timer2DMap.Add("timeru", new Map("Time", ResourceType.Value));
			Timer2DMap.Add("action", new Map("Action", ResourceType.Action));
			Timer2DMap.Add("string", new Map("String", ResourceType.GameString));
			Timer2DMap.Add("format", new Map("Format", ResourceType.Value));
		}
		
		/// <summary>
		/// Has the most varied categories of the behaviour tables: an Animate2DType, two actions,
		/// numeric values, two Vector entries and two Control references.
		/// </summary>
		private static void AddAnimate2DMap()
		{
			Animate2DMap.Add("playan", new Map("Play", ResourceType.Value));
			Animate2DMap.Add("safter", new Map("StopAfter", ResourceType.Value));
			Animate2DMap.Add("reseta", new Map("Resetable", ResourceType.Value));
			// "anityp" is the only key in this file typed as Animate2DType.
			Animate2DMap.Add("anityp", new Map("Type", ResourceType.Animate2DType));
			Animate2DMap.Add("action", new Map("Action", ResourceType.Action));
			Animate2DMap.Add("sactio", new Map("SecondAction", ResourceType.Action));
			Animate2DMap.Add("speedv", new Map("Speed", ResourceType.Value));
			Animate2DMap.Add("degree", new Map("Degree", ResourceType.Value));
			Animate2DMap.Add("minval", new Map("Min", ResourceType.Value));
			Animate2DMap.Add("maxval", new Map("Max", ResourceType.Value));
			Animate2DMap.Add("addvec", new Map("Add", ResourceType.Vector));
			Animate2DMap.Add("lockve", new Map("LockVector", ResourceType.Vector));
			// Both "contro" and "destin" are typed as Control, so an animation entry can name two
			// controls: one under "Control" and one under "Destination".
			Animate2DMap.Add("contro", new Map("Control", ResourceType.Control));
			Animate2DMap.Add("destin", new Map("Destination", ResourceType.Control));

		}
		

		/// <summary>
		/// Both "blendv" and "blndfu" are typed as Blend but map to the different names "Blend" and
		/// "BlendFunc". A lookup must use the exact key to tell them apart.
		/// </summary>
		private static void AddImageMap()
		{
			ImageMap.Add("fitscl", new Map("Fit", ResourceType.Value));
			ImageMap.Add("textur", new Map("Texture", ResourceType.Texture));
			ImageMap.Add("blendv", new Map("Blend", ResourceType.Blend));
			ImageMap.Add("colorv", new Map("Color", ResourceType.Color));
			ImageMap.Add("progra", new Map("Shader", ResourceType.Shader));
			ImageMap.Add("blndfu", new Map("BlendFunc", ResourceType.Blend));
		}


		/// <summary>
		/// Unlike the box tables, TextMap uses unabbreviated keys such as "wrap", "color" and
		/// "blend". A key copied from TextBoxMap, such as "colorv", will not match here.
		/// </summary>
		private static void AddTextMap()
		{
			TextMap.Add("wrap", new Map("WrapText", ResourceType.Value));
			TextMap.Add("autow", new Map("AutoWidth", ResourceType.Value));
			TextMap.Add("autoh", new Map("AutoHeight", ResourceType.Value));
			// "effect" maps to "EnableEffect" here, to "Effect" in BaseMap and to "EffectType"
			// typed as ViewBoxEffect in ViewBoxMap. The meaning follows the table, not the key.
			TextMap.Add("effect", new Map("EnableEffect", ResourceType.Value));
			TextMap.Add("color", new Map("Color", ResourceType.Color));
			TextMap.Add("blend", new Map("Blend", ResourceType.Blend));
			TextMap.Add("string", new Map("String", ResourceType.GameString));
			// "variable" is typed as Variable and "string" as GameString, so one text entry can
			// draw on either kind of source.
			TextMap.Add("variable", new Map("Variable", ResourceType.Variable));
			TextMap.Add("talign", new Map("TextAlignment", ResourceType.TextAlignment));
			TextMap.Add("fontid", new Map("Font", ResourceType.Font));
			TextMap.Add("fsize", new Map("FontSize", ResourceType.Value));
		}


		/// <summary>
		/// Shares many keys with ListBoxMap and ComboBoxMap, such as "borena", "reback", "colorv",
		/// "blendv" and "borcol". It adds input-specific entries such as "itypev" (InputType),
		/// "mlengt", "textva" and "valign" (VerticalAlignment).
		/// </summary>
		private static void AddTextBoxMap()
		{
			TextBoxMap.Add("borena", new Map("RenderBorder", ResourceType.Value));
			TextBoxMap.Add("reback", new Map("RenderBackground", ResourceType.Value));
			TextBoxMap.Add("colorv", new Map("Color", ResourceType.Color));
			TextBoxMap.Add("blendv", new Map("Blend", ResourceType.Blend));
			TextBoxMap.Add("borcol", new Map("BorderColor", ResourceType.Color));
			TextBoxMap.Add("bckcol", new Map("BackgroundColor", ResourceType.Color));
			TextBoxMap.Add("fontid", new Map("Font", ResourceType.Font));
			TextBoxMap.Add("talign", new Map("TextAlignment", ResourceType.TextAlignment));
			TextBoxMap.Add("tcacti", new Map("TextChangeAction", ResourceType.Action));
			TextBoxMap.Add("itypev", new Map("InputType", ResourceType.InputType));
			TextBoxMap.Add("mlengt", new Map("MaxLength", ResourceType.Value));
			TextBoxMap.Add("fosize", new Map("FontSize", ResourceType.Value));
			TextBoxMap.Add("borthi", new Map("BorderThickness", ResourceType.Value));
			TextBoxMap.Add("textva", new Map("Text", ResourceType.Value));
			TextBoxMap.Add("bcktex", new Map("Background", ResourceType.Texture));
			TextBoxMap.Add("rindic", new Map("RenderIndicator", ResourceType.Value));
			TextBoxMap.Add("valign", new Map("VerticalAlignment", ResourceType.VerticalAlignment));
		}

		/// <summary>
		/// Keeps the same keys and names as ComboBoxMap, added in the same order. A key added to
		/// one of the two is not visible through the other.
		/// </summary>
		private static void AddListBoxMap()
		{
			ListBoxMap.Add("borena", new Map("RenderBorder", ResourceType.Value));
			ListBoxMap.Add("reback", new Map("RenderBackground", ResourceType.Value));
			ListBoxMap.Add("colorv", new Map("Color", ResourceType.Color));
			ListBoxMap.Add("selcol", new Map("SelectionColor", ResourceType.Color));
			ListBoxMap.Add("blendv", new Map("Blend", ResourceType.Blend));
			ListBoxMap.Add("borcol", new Map("BorderColor", ResourceType.Color));
			ListBoxMap.Add("bckcol", new Map("BackgroundColor", ResourceType.Color));
			ListBoxMap.Add("fontid", new Map("Font", ResourceType.Font));
			ListBoxMap.Add("talign", new Map("TextAlignment", ResourceType.TextAlignment));
			ListBoxMap.Add("scacti", new Map("SelectedItemChanged", ResourceType.Action));
			ListBoxMap.Add("fosize", new Map("FontSize", ResourceType.Value));
			ListBoxMap.Add("borthi", new Map("BorderThickness", ResourceType.Value));
			ListBoxMap.Add("bcktex", new Map("Background", ResourceType.Texture));
		}


		/// <summary>
		/// Matches ListBoxMap entry for entry, including "scacti" mapped to "SelectedItemChanged"
		/// as an Action.
		/// </summary>
		private static void AddComboBoxMap()
		{
			ComboBoxMap.Add("borena", new Map("RenderBorder", ResourceType.Value));
			ComboBoxMap.Add("reback", new Map("RenderBackground", ResourceType.Value));
			ComboBoxMap.Add("colorv", new Map("Color", ResourceType.Color));
			ComboBoxMap.Add("selcol", new Map("SelectionColor", ResourceType.Color));
			ComboBoxMap.Add("blendv", new Map("Blend", ResourceType.Blend));
			ComboBoxMap.Add("borcol", new Map("BorderColor", ResourceType.Color));
			ComboBoxMap.Add("bckcol", new Map("BackgroundColor", ResourceType.Color));
			ComboBoxMap.Add("fontid", new Map("Font", ResourceType.Font));
			ComboBoxMap.Add("talign", new Map("TextAlignment", ResourceType.TextAlignment));
			ComboBoxMap.Add("scacti", new Map("SelectedItemChanged", ResourceType.Action));
			ComboBoxMap.Add("fosize", new Map("FontSize", ResourceType.Value));
			ComboBoxMap.Add("borthi", new Map("BorderThickness", ResourceType.Value));
			ComboBoxMap.Add("bcktex", new Map("Background", ResourceType.Texture));
		}


		/// <summary>
		/// Video entries are mostly plain values for fit, playback, volume and speed. The two index
		/// keys further down are typed as VideoFile.
		/// </summary>
		private static void AddVideoCtrlMap()
		{
			VideoCtrlMap.Add("fitsiz", new Map("Fit", ResourceType.Value));
			VideoCtrlMap.Add("auplay", new Map("AutoPlay", ResourceType.Value));
			VideoCtrlMap.Add("loopvi", new Map("Loop", ResourceType.Value));
			VideoCtrlMap.Add("volume", new Map("Volume", ResourceType.Value));
			VideoCtrlMap.Add("speedv", new Map("Speed", ResourceType.Value));

			ProgressbarMap.Add("colorv", new Map("Color", ResourceType.Color));
			ProgressbarMap.Add("blendv", new Map("Blend", ResourceType.Blend));

			VideoCtrlMap.Add("vdoidx", new Map("File", ResourceType.VideoFile));
			VideoCtrlMap.Add("texidx", new Map("Texture", ResourceType.VideoFile));
		}


		/// <summary>
		/// "inmargin" maps to "Padding", not to a margin name, and "percent" is spelled in full.
		/// Lookups must use these exact keys.
		/// </summary>
		private static void AddProgressbartMap()
		{
			ProgressbarMap.Add("backid", new Map("Background", ResourceType.Texture));
			ProgressbarMap.Add("foreid", new Map("Foreground", ResourceType.Texture));
			ProgressbarMap.Add("progid", new Map("Shader", ResourceType.Shader));
			ProgressbarMap.Add("bblend", new Map("BackBlend", ResourceType.Blend));
			ProgressbarMap.Add("fblend", new Map("ForeBlend", ResourceType.Blend));
			ProgressbarMap.Add("bcolor", new Map("BackColor", ResourceType.Color));
			ProgressbarMap.Add("fcolor", new Map("ForeColor", ResourceType.Color));
			ProgressbarMap.Add("percent", new Map("Percent", ResourceType.Value));
			ProgressbarMap.Add("inmargin", new Map("Padding", ResourceType.Value));
		}


		/// <summary>
		/// Shares "backid", "foreid", "progid", "bblend", "fblend", "bcolor" and "fcolor" with
		/// ProgressbarMap, but its percentage key is "percen". It adds an Action, a hover colour
		/// and the fore sizes.
		/// </summary>
		private static void AddSliderMap()
		{
			SliderMap.Add("backid", new Map("Background", ResourceType.Texture));
			SliderMap.Add("foreid", new Map("Foreground", ResourceType.Texture));
			SliderMap.Add("progid", new Map("Shader", ResourceType.Shader));
			SliderMap.Add("action", new Map("Action", ResourceType.Action));
			SliderMap.Add("bblend", new Map("BackBlend", ResourceType.Blend));
			SliderMap.Add("fblend", new Map("ForeBlend", ResourceType.Blend));
			SliderMap.Add("bcolor", new Map("BackColor", ResourceType.Color));
			SliderMap.Add("fcolor", new Map("ForeColor", ResourceType.Color));
			SliderMap.Add("hcolor", new Map("HoverColor", ResourceType.Color));
			// The percentage key here is "percen", while ProgressbarMap uses "percent". A lookup
			// written for one table misses in the other.
			SliderMap.Add("percen", new Map("Percent", ResourceType.Value));
			SliderMap.Add("fwidth", new Map("ForeWidth", ResourceType.Value));
			SliderMap.Add("fheigh", new Map("ForeHeight", ResourceType.Value));
		}

		/// <summary>
		/// Maps keys to back and button textures, blends and colours, including a hover variant of
		/// each. It also holds limit flags and limit values for each axis and a radius.
		/// </summary>
		private static void AddJoystickButtontMap()
		{
			JoystickButtonMap.Add("limitx", new Map("LimitXEnable", ResourceType.Value));
			JoystickButtonMap.Add("limity", new Map("LimitYEnable", ResourceType.Value));
			JoystickButtonMap.Add("backid", new Map("BackTexture", ResourceType.Texture));
			JoystickButtonMap.Add("buttid", new Map("ButtonTexture", ResourceType.Texture));
			JoystickButtonMap.Add("progid", new Map("Shader", ResourceType.Shader));
			JoystickButtonMap.Add("action", new Map("Action", ResourceType.Action));
			JoystickButtonMap.Add("bblend", new Map("BackBlend", ResourceType.Blend));
			JoystickButtonMap.Add("ublend", new Map("ButtonBlend", ResourceType.Blend));
			JoystickButtonMap.Add("hblend", new Map("HoverBlend", ResourceType.Blend));
			JoystickButtonMap.Add("bcolor", new Map("BackColor", ResourceType.Color));
			JoystickButtonMap.Add("ucolor", new Map("ButtonColor", ResourceType.Color));
			JoystickButtonMap.Add("hcolor", new Map("HoverColor", ResourceType.Color));
			// "dirx" and "diry" map to "LimitX" and "LimitY", while "limitx" and "limity" map to
			// "LimitXEnable" and "LimitYEnable". The keys named after the limit return the enable
			// flags, not the limit values.
			JoystickButtonMap.Add("dirx", new Map("LimitX", ResourceType.Value));
			JoystickButtonMap.Add("diry", new Map("LimitY", ResourceType.Value));
			JoystickButtonMap.Add("radi", new Map("Radius", ResourceType.Value));
		}


		/// <summary>
		/// "sndidx" is typed as SoundFile and "type" as SoundType. The other sound keys are plain
		/// values, and several are four-letter keys matched exactly.
		/// </summary>
		private static void AddSoundCtrlMap()
		{
			SoundCtrlMap.Add("aupl", new Map("AutoPlay", ResourceType.Value));
			SoundCtrlMap.Add("loop", new Map("Loop", ResourceType.Value));
			SoundCtrlMap.Add("type", new Map("Type", ResourceType.SoundType));
			SoundCtrlMap.Add("sndidx", new Map("File", ResourceType.SoundFile));
			SoundCtrlMap.Add("volu", new Map("Volume", ResourceType.Value));
			SoundCtrlMap.Add("sped", new Map("Speed", ResourceType.Value));
		}


		/// <summary>
		/// Groups keys into general flags and style settings, a first-state set, a toggle-state
		/// set, caption settings, sounds and sizes. Keys starting with "sst" map to names prefixed
		/// "Toggle", and the matching "fst" keys map to the unprefixed names.
		/// </summary>
		private static void AddButtonMap()
		{
			// "twosta" sets "ToggleButton". The toggle-state entries further down carry the
			// settings that apply in the second state.
			ButtonMap.Add("twosta", new Map("ToggleButton", ResourceType.Value));
			ButtonMap.Add("jusorp", new Map("PressActionRunOnce", ResourceType.Value));
			ButtonMap.Add("borena", new Map("RenderBorder", ResourceType.Value));
			ButtonMap.Add("sstfve", new Map("ToggleFlipVertically", ResourceType.Value));
			ButtonMap.Add("sstfho", new Map("ToggleFlipHorizontally", ResourceType.Value));
			ButtonMap.Add("reback", new Map("RenderBackground", ResourceType.Value));
			ButtonMap.Add("retext", new Map("RenderCaption", ResourceType.Value));
			ButtonMap.Add("useiwi", new Map("BackgroundWidthEnable", ResourceType.Value));
			ButtonMap.Add("useihe", new Map("BackgroundHeightEnable", ResourceType.Value));
			ButtonMap.Add("progra", new Map("Shader", ResourceType.Shader));
			ButtonMap.Add("blendf", new Map("BlendFunction", ResourceType.Blend));
			// "groupb" is typed as Button, so a button entry can refer to another button under the
			// name "Group".
			ButtonMap.Add("groupb", new Map("Group", ResourceType.Button));
			ButtonMap.Add("imgali", new Map("BackgroundAlignment", ResourceType.Alignment));
			ButtonMap.Add("borcol", new Map("BorderColor", ResourceType.Color));

			// This group is typed Action, Texture, Color and Blend, with hover variants. It maps
			// to the plain names "Action", "Texture", "Color" and "Blend".
			ButtonMap.Add("preact", new Map("PressAction", ResourceType.Action));
			ButtonMap.Add("fstact", new Map("Action", ResourceType.Action));
			ButtonMap.Add("fsttex", new Map("Texture", ResourceType.Texture));
			ButtonMap.Add("fstcol", new Map("Color", ResourceType.Color));
			ButtonMap.Add("fstble", new Map("Blend", ResourceType.Blend));
			ButtonMap.Add("fsthte", new Map("HoverTexture", ResourceType.Texture));
			ButtonMap.Add("fsthco", new Map("HoverColor", ResourceType.Color));
			ButtonMap.Add("fsthbl", new Map("HoverBlend", ResourceType.Blend));

			// Mirrors the first-state group above entry for entry, with each key and name taking
			// the toggle prefix. For example, "fsttex" maps to "Texture" and "ssttex" maps to
			// "ToggleTexture".
			ButtonMap.Add("sstact", new Map("ToggleAction", ResourceType.Action));
			ButtonMap.Add("ssttex", new Map("ToggleTexture", ResourceType.Texture));
			ButtonMap.Add("sstcol", new Map("ToggleColor", ResourceType.Color));
			ButtonMap.Add("sstble", new Map("ToggleBlend", ResourceType.Blend));
			ButtonMap.Add("ssthte", new Map("ToggleHoverTexture", ResourceType.Texture));
			ButtonMap.Add("ssthco", new Map("ToggleHoverColor", ResourceType.Color));
			ButtonMap.Add("ssthbl", new Map("ToggleHoverBlend", ResourceType.Blend));

			// The caption uses a Variable, GameString values for each state, colours for the
			// normal, hover and toggle cases, and two alignment kinds, Alignment and
			// TextAlignment.
			ButtonMap.Add("textva", new Map("CaptionVariable", ResourceType.Variable));
			ButtonMap.Add("textfc", new Map("CaptionColor", ResourceType.Color));
			ButtonMap.Add("texfhc", new Map("CaptionHoverColor", ResourceType.Color));
			ButtonMap.Add("textsc", new Map("CaptionToggleColor", ResourceType.Color));
			ButtonMap.Add("texshc", new Map("CaptionToggleHoverColor", ResourceType.Color));
			ButtonMap.Add("textal", new Map("CaptionAlignment", ResourceType.Alignment));
			ButtonMap.Add("texsal", new Map("TextAlignment", ResourceType.TextAlignment));
			ButtonMap.Add("texfst", new Map("String", ResourceType.GameString));
			ButtonMap.Add("texsst", new Map("ToggleString", ResourceType.GameString));

			// These are the only ButtonMap entries typed as SoundFile: one played on click and one
			// on hover.
			ButtonMap.Add("clicsn", new Map("ClickSound", ResourceType.SoundFile));
			ButtonMap.Add("hovesn", new Map("HoverSound", ResourceType.SoundFile));

			ButtonMap.Add("hovsiz", new Map("HoverScale", ResourceType.Value));
			ButtonMap.Add("imgwid", new Map("BackgroundWidth", ResourceType.Value));
			ButtonMap.Add("imghei", new Map("BackgroundHeight", ResourceType.Value));
			ButtonMap.Add("borthi", new Map("BorderThickness", ResourceType.Value));
			ButtonMap.Add("textfs", new Map("FontSize", ResourceType.Value));
			ButtonMap.Add("texthf", new Map("HoverFontSize", ResourceType.Value));
			ButtonMap.Add("imgmar", new Map("BackgroundMargin", ResourceType.Vector));
			ButtonMap.Add("txtmar", new Map("CaptionMargin", ResourceType.Vector));
		}

		/// <summary>
		/// Covers background, mask, foreground, border, effect, scroll and zoom settings. The
		/// scroll keys come in vertical ("vsc") and horizontal ("hsc") pairs.
		/// </summary>
		private static void AddViewBoxMap()
		{
			ViewBoxMap.Add("sortit", new Map("SortItems", ResourceType.Value));
			ViewBoxMap.Add("renbac", new Map("RenderBackground", ResourceType.Value));
			ViewBoxMap.Add("renmas", new Map("RenderMask", ResourceType.Value));
			ViewBoxMap.Add("renfwv", new Map("RenderForeground", ResourceType.Value));
			ViewBoxMap.Add("renbor", new Map("RenderBorder", ResourceType.Value));
			ViewBoxMap.Add("progra", new Map("Shader", ResourceType.Shader));
			ViewBoxMap.Add("bactex", new Map("Texture", ResourceType.Texture));
			ViewBoxMap.Add("baccol", new Map("BackgroundColor", ResourceType.Color));
			// The name "blend" starts with a lowercase letter here, unlike every other name in
			// this file. Code comparing names with a case-sensitive match must use this exact
			// spelling.
			ViewBoxMap.Add("bacble", new Map("blend", ResourceType.Blend));
			ViewBoxMap.Add("bacblf", new Map("BlendFunc", ResourceType.Blend));
			ViewBoxMap.Add("mastex", new Map("MaskTexture", ResourceType.Texture));
			// "masfor" is the only key in this file typed as Image, mapped to "ForegroundImage".
			ViewBoxMap.Add("masfor", new Map("ForegroundImage", ResourceType.Image));
			ViewBoxMap.Add("borcol", new Map("BorderColor", ResourceType.Color));
			// "effect" here is typed as ViewBoxEffect. "effrad" and "effval" below supply the
			// matching radius and value as plain values.
			ViewBoxMap.Add("effect", new Map("EffectType", ResourceType.ViewBoxEffect));
			ViewBoxMap.Add("vsctex", new Map("ScrollVerticalTexture", ResourceType.Texture));
			ViewBoxMap.Add("hsctex", new Map("ScrollHorizontalTexture", ResourceType.Texture));
			ViewBoxMap.Add("scrcol", new Map("ScrollColor", ResourceType.Color));
			ViewBoxMap.Add("scrble", new Map("ScrollBlend", ResourceType.Blend));
			ViewBoxMap.Add("mashei", new Map("MaskHeight", ResourceType.Value));
			ViewBoxMap.Add("borthi", new Map("BorderThickness", ResourceType.Value));
			ViewBoxMap.Add("effrad", new Map("EffectRadius", ResourceType.Value));
			ViewBoxMap.Add("effval", new Map("EffectValue", ResourceType.Value));
			ViewBoxMap.Add("vscspd", new Map("ScrollVerticalSpeed", ResourceType.Value));
			ViewBoxMap.Add("hscspd", new Map("ScrollHorizontalSpeed", ResourceType.Value));

			// Minimum and maximum scroll values are kept per axis. "vscllx" and "hsclly" then set
			// the position of each scroll bar along the other axis.
			ViewBoxMap.Add("vscmin", new Map("ScrollVerticalMin", ResourceType.Value));
			ViewBoxMap.Add("vscmax", new Map("ScrollVerticalMax", ResourceType.Value));
			ViewBoxMap.Add("hscmin", new Map("ScrollHorizontalMin", ResourceType.Value));
			ViewBoxMap.Add("hscmax", new Map("ScrollHorizontalMax", ResourceType.Value));
			ViewBoxMap.Add("vscllx", new Map("ScrollVerticalX", ResourceType.Value));
			ViewBoxMap.Add("hsclly", new Map("ScrollHorizontalY", ResourceType.Value));

			ViewBoxMap.Add("vscwid", new Map("ScrollVerticalWidth", ResourceType.Value));
			ViewBoxMap.Add("hschei", new Map("ScrollHorizontalHeight", ResourceType.Value));
			ViewBoxMap.Add("vscbwi", new Map("ScrollVerticalBackgroundWidth", ResourceType.Value));
			ViewBoxMap.Add("hscbhe", new Map("ScrollHorizontalBackgroundHeight", ResourceType.Value));

			// "zoomva" maps to "Zoom" as a plain Value and is the last entry Init adds.
			ViewBoxMap.Add("zoomva", new Map("Zoom", ResourceType.Value));
		}
		#endregion
	}
}
