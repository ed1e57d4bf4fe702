/*
 * Looks up, lists and creates the 2D assets kept on each screen, and manages the screens, levels
 * and areas that hold them. Each asset kind repeats one pattern: Get returns the first non-null
 * entry whose Index matches, GetList returns a new list of the non-null entries, and Add takes the
 * next value of that kind's Index counter unless the caller passes an explicit index, then names
 * the asset and appends it to the screen's list. The Default methods fill fixed entries and set
 * counters to the list count, so they need to run before auto-indexed Add calls. AddLevel also
 * creates a camera and a light for each new level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeTor;
using System.Windows;
using ZalmeTor.Properties;
using ZalmeTor.Model;

using Newtonsoft.Json.Linq;
using System.Security.AccessControl;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        // Timer2D
        public Timer2D GetTimer2D(int idx, int sidx)
        { return screen[sidx].timer2d.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        /// <summary>
        /// The list is a new copy, so adding to or removing from it leaves the screen untouched; it
        /// is null when the screen's timer2d list is null.
        /// </summary>
        public List<Timer2D> GetTimer2DList(int sidx)
        { return screen[sidx].timer2d?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// An idx of -1 or -3 means "pick automatically" and takes the counter value; any other idx
        /// is used as given. The counter is still advanced in both cases. Example: with
        /// IndexTimer2D at 0, AddTimer2D(x, y, -1, 0) gives index 0, leaves the counter at 1 and
        /// names the asset "Timer2D01".
        /// </summary>
        public Asset AddTimer2D(float x, float y, int idx, int sidx)
        {
            int index = IndexTimer2D++;
            if (idx != -1 && idx != -3)
                index = idx;

            // The raw idx is passed on as well as the resolved index, so the constructor can tell
            // an automatic add from an explicit one.
            Timer2D timer2d = new Timer2D(index, x, y, idx, sidx);

            // The name uses the counter after it was advanced, so the number in the name is one
            // higher than an automatic index.
            timer2d.Name = $"Timer2D{IndexTimer2D:D2}";
            screen[sidx].timer2d.Add(timer2d);
            return timer2d;
        }

        // Animate2D
        public Animate2D GetAnimate2D(int idx, int sidx)
        { return screen[sidx].animate2d.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<Animate2D> GetAnimate2DList(int sidx)
        { return screen[sidx].animate2d?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Same index and naming rules as AddTimer2D; the name prefix here is "Animator2D", not
        /// "Animate2D".
        /// </summary>
        public Asset AddAnimate2D(float x, float y, int idx, int sidx)
        {
            int index = IndexAnimate2D++;
            if (idx != -1 && idx != -3)
                index = idx;

            Animate2D animate2d = new Animate2D(index, x, y, idx, sidx);

            animate2d.Name = $"Animator2D{IndexAnimate2D:D2}";
            screen[sidx].animate2d.Add(animate2d);
            return animate2d;
        }

        // Text
        public Text GetText(int idx, int sidx)
        { return screen[sidx].text.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<Text> GetTextList(int sidx)
        { return screen[sidx].text?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Has no body; no default texts are created.
        /// </summary>
        public void DefaultTexts()
        {
        }

        public Asset AddText(float x, float y, int idx, int sidx)
        {
            int index = IndexText++;
            if (idx != -1 && idx != -3)
                index = idx;

            // Example: with IndexText at 2 before the call, an automatic add gets index 2 and the
            // name "Text03".
            string name = "Text" + IndexText.ToString("D2");

            Text txt = new Text(index, name, x, y, idx, sidx);

            screen[sidx].text.Add(txt);
            return txt;
        }

        // TextBox
        public TextBoxGame GetTextBox(int idx, int sidx)
        { return screen[sidx].textbox.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<TextBoxGame> GetTextBoxList(int sidx)
        { return screen[sidx].textbox?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Index, counter and naming rules match AddTimer2D; the name is built before construction
        /// and passed to the constructor.
        /// </summary>
        public Asset AddTextBox(float x, float y, int idx, int sidx)
        {
            int index = IndexTextBoxGame++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "TextBox" + IndexTextBoxGame.ToString("D2");

            TextBoxGame txt = new TextBoxGame(index, name, x, y, idx, sidx);

            screen[sidx].textbox.Add(txt);
            return txt;
        }

        // ListBox
        public CListBox GetListBox(int idx, int sidx)
        { return screen[sidx].listbox.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<CListBox> GetListBoxList(int sidx)
        { return screen[sidx].listbox?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Same index and naming rules as AddTimer2D, with the name handed to the constructor.
        /// </summary>
        public Asset AddListBox(float x, float y, int idx, int sidx)
        {
            int index = IndexListBox++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "ListBox" + IndexListBox.ToString("D2");

            CListBox txt = new CListBox(index, name, x, y, idx, sidx);

            screen[sidx].listbox.Add(txt);
            return txt;
        }

        // ComboBox
        public CComboBox GetComboBox(int idx, int sidx)
        { return screen[sidx].combobox.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<CComboBox> GetComboBoxList(int sidx)
        { return screen[sidx].combobox?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Same index and naming rules as AddTimer2D, with the name handed to the constructor.
        /// </summary>
        public Asset AddComboBox(float x, float y, int idx, int sidx)
        {
            int index = IndexComboBox++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "ComboBox" + IndexComboBox.ToString("D2");

            CComboBox txt = new CComboBox(index, name, x, y, idx, sidx);

            screen[sidx].combobox.Add(txt);
            return txt;
        }

        // Video
        public VideoCtrl GetVideoCtrl(int idx, int sidx)
        { return screen[sidx].videoctrl.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<VideoCtrl> GetVideoCtrlList(int sidx)
        { return screen[sidx].videoctrl?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Same index and naming rules as AddTimer2D, with the name handed to the constructor.
        /// </summary>
        public Asset AddVideoCtrl(float x, float y, int idx, int sidx)
        {
            int index = IndexVideoCtrl++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "VideoCtrl" + IndexVideoCtrl.ToString("D2");

            VideoCtrl vid = new VideoCtrl(index, name, x, y, idx, sidx);

            screen[sidx].videoctrl.Add(vid);
            return vid;
        }

        // Image
        public ImageGame GetImage(int idx, int sidx)
        { if (idx > -1) return screen[sidx].image.Where(p => p != null && p.Index == idx).FirstOrDefault(); else return new ImageGame() { Index = -1, AssetType = ResourceType.Image, SceneIndex = sidx }; }

        /// <summary>
        /// For a negative idx, no search is made; a new placeholder with Index -1 on the requested
        /// screen is returned instead of null.
        /// </summary>
        public List<ImageGame> GetImageList(int sidx)
        { return screen[sidx].image?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Seeds screen 0 with a fixed image that cannot be deleted and is locked, and sets the
        /// counter to the list count, so with one image present the next automatic image gets index
        /// 1.
        /// </summary>
        public void DefaultImages()
        {
            screen[0].image.Add(new ImageGame(0, "EvneBexLogo_Image", false) { CanDelete = false, Lock = true, SceneIndex = 0 });
            IndexImageGame = screen[0].image.Count;
        }

        /// <summary>
        /// Same index and naming rules as AddTimer2D; after DefaultImages the first automatic image
        /// is index 1, named "Image02".
        /// </summary>
        public Asset AddImage(float x, float y, int idx, int sidx)
        {
            int index = IndexImageGame++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "Image" + IndexImageGame.ToString("D2");

            ImageGame imgGame = new ImageGame(index, name, x, y, idx, sidx);

            screen[sidx].image.Add(imgGame);
            return imgGame;
        }

        // ProgressBar
        public ProgressBarGame GetProgressBar(int idx, int sidx)
        { return screen[sidx].progressbar.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<ProgressBarGame> GetProgressBarList(int sidx)
        { return screen[sidx].progressbar?.Where(p => p != null)?.ToList(); }
        public void DefaultProgressBars()
        {
            // Seeds screen 0 with a locked progress bar that cannot be deleted, at index 0.
            screen[0].progressbar.Add(new ProgressBarGame(0, "Loading_Progressbar") { CanDelete = false, Lock = true, SceneIndex = 0 });
            // Setting the counter from the list count keeps automatic indexes from reusing the
            // seeded index 0.
            IndexProgressBarGame = screen[0].progressbar.Count;
        }

        /// <summary>
        /// Same index and naming rules as AddTimer2D, with the name handed to the constructor.
        /// </summary>
        public Asset AddProgressBar(float x, float y, int idx, int sidx)
        {
            int index = IndexProgressBarGame++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "ProgressBar" + IndexProgressBarGame.ToString("D2");

            ProgressBarGame progress = new ProgressBarGame(index, name, x, y, idx, sidx);

            screen[sidx].progressbar.Add(progress);
            return progress;
        }

        // JoystickButton
        public JoystickButton GetJoystickButton(int idx, int sidx)
        { return screen[sidx].joystickbutton.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<JoystickButton> GetJoystickButtonList(int sidx)
        { return screen[sidx].joystickbutton?.Where(p => p != null)?.ToList(); }
        
        /// <summary>
        /// Same index and naming rules as AddTimer2D, with the name handed to the constructor.
        /// </summary>
        public Asset AddJoystickButton(float x, float y, int idx, int sidx)
        {
            int index = IndexJoystickButton++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "JoystickButton" + IndexJoystickButton.ToString("D2");

            JoystickButton joybtn = new JoystickButton(index, name, x, y, idx, sidx);

            screen[sidx].joystickbutton.Add(joybtn);
            return joybtn;
        }

        // SoundCtrl
        public SoundCtrlGame GetSoundCtrl(int idx, int sidx)
        { return screen[sidx].soundctrl.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<SoundCtrlGame> GetSoundCtrlList(int sidx)
        { return screen[sidx].soundctrl?.Where(p => p != null)?.ToList(); }

        /// <summary>
        /// Same index and naming rules as AddTimer2D.
        /// </summary>
        public Asset AddSoundCtrl(float x, float y, int idx, int sidx)
        {
            int index = IndexSoundCtrlGame++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "SoundCtrl" + IndexSoundCtrlGame.ToString("D2");

            SoundCtrlGame snd = new SoundCtrlGame(index, name, x, y, idx, sidx);

            // Name is assigned again after construction, so it holds the generated name whatever
            // the constructor set.
            snd.Name = name;

            screen[sidx].soundctrl.Add(snd);
            return snd;
        }

        // Button
        public ButtonGame GetButton(int idx, int sidx)
        { if (idx > -1 && idx < screen[sidx].gbutton.Count) return screen[sidx].gbutton.Where(p => p != null && p.Index == idx).FirstOrDefault(); else return new ButtonGame() { Index = -1, AssetType = ResourceType.Button, SceneIndex = sidx }; }
        
        /// <summary>
        /// Only an idx from 0 up to one less than the button count is searched; any other idx,
        /// including a valid Index at or past the count, yields a placeholder with Index -1.
        /// </summary>
        public List<ButtonGame> GetButtonList(int sidx)
        { return screen[sidx].gbutton?.Where(p => p != null)?.ToList(); }

        public void DefaultButtons()
        {
        }

        /// <summary>
        /// When cloned is true, InitClass is skipped.
        /// </summary>
        public Asset AddButton(float x, float y, ButtonType btntype, int idx, int sidx, bool cloned = false)
        {
            int index = IndexButtonGame++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "Button" + IndexButtonGame.ToString("D2");

            ButtonGame btn = new ButtonGame(index, name, x, y, idx, sidx, btntype);

            screen[sidx].gbutton.Add(btn);
            // InitClass runs only after the button is already in the screen's list.
            if(!cloned)
                btn.InitClass(true);
            return btn;
        }

        // ViewBox
        public ViewBoxGame GetViewBox(int idx, int sidx)
        { return screen[sidx].viewbox.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<ViewBoxGame> GetViewBoxList(int sidx)
        { return screen[sidx].viewbox?.Where(p => p != null)?.ToList(); }

        public void DefaultViewBoxes()
        {
        }

        /// <summary>
        /// Same index and naming rules as AddTimer2D, with the name handed to the constructor.
        /// </summary>
        public Asset AddViewBox(float x, float y, int idx, int sidx)
        {
            int index = IndexViewBoxGame++;
            if (idx != -1 && idx != -3)
                index = idx;

            string name = "ViewBox" + IndexViewBoxGame.ToString("D2");

            ViewBoxGame vbox = new ViewBoxGame(index, name, x, y, idx, sidx);

            screen[sidx].viewbox.Add(vbox);
            return vbox;
        }

        // Screen
        public int ScreenCount
        { get 
            {
                // Counts null slots too, since it reads the backing list directly.
                return screen.Count;
            } 
        }

        /// <summary>
        /// Indexes the list directly, so an out-of-range idx throws instead of returning null.
        /// </summary>
        public ScreenGame GetScreen(int idx)
        {
            return screen[idx];
        }

        public ScreenGame GetFirstUnlockScreen()
        {
            // Returns null when every screen is locked or null.
            return screen.Where(p => p != null && p.Lock==false).FirstOrDefault();
        }

        public List<ScreenGame> GetScreenList()
        { return screen.Where(p => p != null).ToList(); }

        /// <summary>
        /// Returns the stored list itself, null slots included, so changes made through it change
        /// the screens.
        /// </summary>
        public List<ScreenGame> GetScreenListWithNull()
        { return screen; }

        /// <summary>
        /// Creates three fixed screens at indexes 0 to 2; only the first has CanDelete set to
        /// false.
        /// </summary>
        public void DefaultScreens()
        {
            screen.Add(new ScreenGame(0, "GalraNo_Screen", true) { CanDelete = false });
            screen.Add(new ScreenGame(1, "Main_Screen"));
            screen.Add(new ScreenGame(2, "Game_Screen",true,false));

            // Registers four screens with the undo/redo manager.
            UndoRedoManager.AddScreen();
            UndoRedoManager.AddScreen();
            UndoRedoManager.AddScreen();
            UndoRedoManager.AddScreen();

            // After this the counter is 3, so the next AddScreen gets index 3 and the name
            // "Screen04".
            IndexScreenGame = screen.Count;
        }

        /// <summary>
        /// Screens have no explicit index option; the counter always supplies the index.
        /// </summary>
        public Asset AddScreen()
        {
            int index = IndexScreenGame++;

            string name = "Screen" + IndexScreenGame.ToString("D2");

            ScreenGame lvl = new ScreenGame(index, name);
            screen.Add(lvl);

            // Each added screen is registered with the undo/redo manager.
            UndoRedoManager.AddScreen();

            return lvl;
        }

        // Levels
        public int LevelCount
        {
            get
            {
                return level.Count;
            }
        }

        public List<Level> GetLevelsList()
        { return level.Where(p => p != null).ToList(); }

        /// <summary>
        /// Returns the stored list itself, null slots included, so changes made through it change
        /// the levels.
        /// </summary>
        public List<Level> GetLevelsListWithNull()
        { return level; }

        /// <summary>
        /// A negative idx returns null; any other idx indexes the list directly and throws when out
        /// of range.
        /// </summary>
        public Level GetLevel(int idx)
        { if (idx > -1) return level[idx]; else return null; }

        /// <summary>
        /// Creates one level through AddLevel, along with its camera and light.
        /// </summary>
        public void DefaultLevels()
        {
            AddLevel();
        }

        public Asset AddLevel()
        {
            // Example: with IndexLevel at 0, the level gets index 0 and the name "Level01".
            int nextIdx = IndexLevel++;

            string name="Level" + IndexLevel.ToString("D2");

            Level lvl = new Level(nextIdx, name);
            level.Add(lvl);

            // Runs once the level is in the list.
            lvl.CheckReference();

            UndoRedoManager.AddLevel();

            // The camera and light are created for the new level at the origin, each with
            // CanDelete set to false so they cannot be removed.
            var cam = (AddCamera(0, nextIdx, 0f, 0f, 0f) as Camera);
            cam.CanDelete = false;

            var light = (AddLight(0, nextIdx, 0f, 0f, 0f) as Light);
            light.CanDelete = false;

            return lvl;
        }

        // Area
        public Area GetArea(int idx,int lidx)
        { return level[lidx].area.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

        public List<Area> GetAreaList(int lidx)
        { return level[lidx].area.Where(p => p != null).ToList(); }

        /// <summary>
        /// The counter is used only for the name; the area's index comes straight from idx.
        /// Example: with IndexArea at 4, AddArea(7, 0, ...) creates area 7 named "Area05" in level
        /// 0.
        /// </summary>
        public Asset AddArea(int idx, int lidx,float x,float y, float z)
        {
            IndexArea++;

            string name="Area" + IndexArea.ToString("D2");

            Area area=new Area(idx, lidx, name,x,y,z);
            level[lidx].area.Add(area);
            return area;
        }

        // Spline
        public Spline GetSpline(int idx, int lidx)
        { return level[lidx].spline.Where(p => p != null && p.Index == idx).FirstOrDefault(); }

    }
}
