/*
 * Keeps one native screen record (CA3D_SCREEN) in step with the engine through MainWindow.EVNEBEX,
 * pushing it with UpdateScreen_CA3D and pulling it back in place with GetScreen_CA3D, and keeps
 * per-kind lists of the managed control objects placed on the screen. Child, keyboard, mouse,
 * timer and animate links are each made in the engine and also recorded in ReferenceChecker under
 * the property names "child", "keyboard", "mouse", "timer" and "animate". The scalar links disact,
 * prepea, backbt and backgr are registered by CheckReference, then cleared or rewritten by
 * reflection on the field of the same name. SetClass copies a screen and, when the tag carries a
 * source ScreenGame, recreates its controls under this screen and points copied Animate2D entries
 * at the copied controls.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalmeTor.Model
{
    [Serializable]
    public class ScreenGame : Asset, IReferenceChecker
    {   
        /// <summary>
        /// Shared record: GetClass refills this same object from the engine, and
        /// GetClassWithoutUpdate returns it as held.
        /// </summary>
        public CA3D_SCREEN screen;

        /// <summary>
        /// One list per control kind; entries may be null, and every loop and Get...List method
        /// here skips null entries.
        /// </summary>
        public List<Text> text = new List<Text>();
        public List<Slider> slider = new List<Slider>();
        public List<Timer2D> timer2d = new List<Timer2D>();
        public List<ImageGame> image = new List<ImageGame>();
        public List<MouseGame> mouse = new List<MouseGame>();
        public List<Animate2D> animate2d = new List<Animate2D>();
        public List<ButtonGame> gbutton = new List<ButtonGame>();
        public List<TextBoxGame> textbox = new List<TextBoxGame>();
        public List<CListBox> listbox = new List<CListBox>();
        public List<CComboBox> combobox = new List<CComboBox>();
        public List<VideoCtrl> videoctrl = new List<VideoCtrl>();
        public List<ViewBoxGame> viewbox = new List<ViewBoxGame>();
        public List<KeyboardGame> keyboard = new List<KeyboardGame>();
        public List<SoundCtrlGame> soundctrl = new List<SoundCtrlGame>();
        public List<ProgressBarGame> progressbar = new List<ProgressBarGame>();
        public List<JoystickButton> joystickbutton = new List<JoystickButton>();

        /// <summary>
        /// Sets gscree before the first push, and passes -1 rather than idx to UpdateScreen_CA3D;
        /// the return value is not used, so Index stays idx. CheckReference then registers the four
        /// scalar links with the record's initial values.
        /// </summary>
        public ScreenGame(int idx, String name, bool gameScreen, bool _lock)
        {
            Index = idx;
            Name = name;
            Lock = _lock;
            AssetType = ResourceType.Screen;
            Icon = "..\\Image\\ScreenDoc.png";
            screen = new CA3D_SCREEN();
            screen.gscree = gameScreen;
            MainWindow.EVNEBEX.UpdateScreen_CA3D(-1, screen);
            CheckReference();
        }
        /// <summary>
        /// Makes no engine call and registers no references, so the record stays local until
        /// Update, SetClass or UpdateReferences pushes it.
        /// </summary>
        public ScreenGame(int idx, String name, bool _lock)
        {
            Index = idx;
            Name = name;
            Lock = _lock;
            AssetType = ResourceType.Screen;
            Icon = "..\\Image\\ScreenDoc.png";
            screen = new CA3D_SCREEN();
        }

        /// <summary>
        /// Same as the first constructor, but Lock is always false and gscree is left at the
        /// record's default.
        /// </summary>
        public ScreenGame(int idx, String name)
        {
            Index = idx;
            Name = name;
            Lock = false;
            AssetType = ResourceType.Screen;
            Icon = "..\\Image\\ScreenDoc.png";
            screen = new CA3D_SCREEN();
            MainWindow.EVNEBEX.UpdateScreen_CA3D(-1, screen);
            CheckReference();
        }

        /// <summary>
        /// The push has to come before CheckReference, which reads disact, prepea, backbt and
        /// backgr from the new record; AddToSaveList then marks the asset for saving.
        /// </summary>
        public void Update(CA3D_SCREEN s)
        {
            screen = s;
            MainWindow.EVNEBEX.UpdateScreen_CA3D(Index, screen);
            CheckReference();
            AddToSaveList();
        }

        /// <summary>
        /// Fills the existing screen object in place and returns that same instance, so a caller
        /// that edits the result changes this asset's record.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetScreen_CA3D(Index, screen);
            return screen;
        }

        public override object GetClassWithoutUpdate()
        {
            return screen;
        }

        /// <summary>
        /// Static and tied to no screen index: it returns a new record filled by the engine's
        /// sample call.
        /// </summary>
        public static CA3D_SCREEN GetSampleClass()
        {
            CA3D_SCREEN scr = new CA3D_SCREEN();
            MainWindow.EVNEBEX.GetSampleScreen_CA3D(scr);
            return scr;
        }

        /// <summary>
        /// Calls GetClass on every non-null control in all sixteen lists so that each refreshes its
        /// own record from the engine; the returned objects are discarded.
        /// </summary>
        public void UpdateResource()
        {
            foreach (var c in keyboard)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in mouse)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in timer2d)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in animate2d)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in text)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in image)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in gbutton)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in progressbar)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in joystickbutton)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in viewbox)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in textbox)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in listbox)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in combobox)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in videoctrl)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in soundctrl)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
            foreach (var c in slider)
            {
                if (c == null)
                    continue;
                c.GetClass();
            }
        }

        /// <summary>
        /// Clones the incoming record so this asset does not share it with the source, then pushes
        /// it under this screen's Index.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            screen = Utils.Clone<CA3D_SCREEN>(obj.Main as CA3D_SCREEN);
            MainWindow.EVNEBEX.UpdateScreen_CA3D(Index, screen);
            AddToSaveList();
            //If Control Added to Screen
            if(obj.Tag != null)
            {
                var ss = obj.Tag as ScreenGame;
                // Visual children are copied first, then keyboards, mice and timers, and
                // animations last, because the animation step needs the old-to-new index map built
                // while the visual children are copied.
                List<Asset> childs = ss.GetChildList();
                List<KeyboardGame> kbs = ss.GetKeyboardList();
                List<MouseGame> ms = ss.GetMouseList();
                List<Timer2D> ts = ss.GetTimerList();
                List<Animate2D> asd = ss.GetAnimateList();

                // One entry per copied visual child, holding (source index, new index, asset
                // type), so that animation targets can be redirected to the copies.
                List<ReferencedIndex> childIndexData = new List<ReferencedIndex>();
                foreach (var c in childs)
                {
                    var cobj = c.GetClass();
                    // Creates a new item of the same asset type under this screen; passing true as
                    // the TagClass flag lets the copy attach itself to the screen (for example,
                    // SoundCtrlGame.SetClass calls AddScreenChild_CA3D when Add is set).
                    var cnew = App.MainWin.AddNewItem(c.AssetType, Index);
                    cnew.SetClass(new TagClass(cobj, c, true));
                    // Example: a source child with index 4 and type T that is copied as index 9 is
                    // stored as ReferencedIndex(4, 9, T).
                    childIndexData.Add(new ReferencedIndex(c.Index, cnew.Index, (int)c.AssetType));
                }
                // Keyboard, mouse and timer copies are not put in childIndexData, because only
                // animations look up copied indexes here.
                foreach (var c in kbs)
                {
                    var cobj = c.GetClass();
                    var cnew = App.MainWin.AddNewItem(ResourceType.Keyboard, Index);
                    cnew.SetClass(new TagClass(cobj, c, true));
                }
                foreach (var c in ms)
                {
                    var cobj = c.GetClass();
                    var cnew = App.MainWin.AddNewItem(ResourceType.Mouse, Index);
                    cnew.SetClass(new TagClass(cobj, c, true));
                }
                foreach (var c in ts)
                {
                    var cobj = c.GetClass();
                    var cnew = App.MainWin.AddNewItem(ResourceType.Timer2D, Index);
                    cnew.SetClass(new TagClass(cobj, c, true));
                }
                foreach (var c in asd)
                {
                    var cobj = c.GetClass() as CA3D_ANIMATE2D;
                    var cnew = App.MainWin.AddNewItem(ResourceType.Animate2D, Index);
                    // contro and destin are matched on both index and type. Example: contro {index
                    // 4, type T} with the entry (4, 9, T) becomes index 9. A target with no match
                    // keeps its original index.
                    var a1 = childIndexData.Where(p => (p.Index == cobj.contro.index && p.Type == cobj.contro.type)).FirstOrDefault();
                    var a2 = childIndexData.Where(p => (p.Index == cobj.destin.index && p.Type == cobj.destin.type)).FirstOrDefault();
                    if (a1 != null)
                        cobj.contro.index = a1.NewIndex;
                    if (a2 != null)
                        cobj.destin.index = a2.NewIndex;
                    cnew.SetClass(new TagClass(cobj, c, true));
                }

                //Refresh AssetList
                App.MainWin.RefreshAssetList(null);
            }
        }

        /// <summary>
        /// When clone is true the engine link is skipped and only the reference is recorded; in
        /// both cases the scene XML is then refreshed.
        /// </summary>
        public void AddChild(ControlGame ctrl, bool clone)
        {
            if (!clone)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(ctrl.Index, Index, (int)ctrl.Type);
            ReferenceChecker.AddProperty(this, new Property(0, "child", "Child", ""), (ResourceType)ctrl.Type, ctrl.Index, Index);
            App.MainWin.scene.UpdateXML();
        }
        /// <summary>
        /// The engine delete takes (screen, type, control), a different argument order from
        /// AddScreenChild_CA3D, which takes (control, screen, type).
        /// </summary>
        public void RemoveChild(ControlGame ctrl)
        {
            MainWindow.EVNEBEX.DeleteScreenChild_CA3D(Index, (int)ctrl.Type, ctrl.Index);
            ReferenceChecker.DeleteProperty(this, new Property(0, "child", "Child", ""), (ResourceType)ctrl.Type, ctrl.Index, Index);
        }
        /// <summary>
        /// Removes only the reference record; the engine link is left in place.
        /// </summary>
        public void DeleteChildProperty(ControlGame ctrl)
        {
            ReferenceChecker.DeleteProperty(this, new Property(0, "child", "Child", ""), (ResourceType)ctrl.Type, ctrl.Index, Index);
        }

        /// <summary>
        /// These four methods delete only the ReferenceChecker entry, and each uses the same
        /// property name as its matching Add method so the entries match.
        /// </summary>
        public void DeleteKeyboardProperty(int idx)
        {
            ReferenceChecker.DeleteProperty(this, new Property(0, "keyboard", "Keyboard", ""), ResourceType.Keyboard, idx, Index);
        }
        public void DeleteMouseProperty(int idx)
        {
            ReferenceChecker.DeleteProperty(this, new Property(0, "mouse", "Mouse", ""), ResourceType.Mouse, idx, Index);
        }
        public void DeleteTimer2DProperty(int idx)
        {
            ReferenceChecker.DeleteProperty(this, new Property(0, "timer", "Timer", ""), ResourceType.Timer2D, idx, Index);
        }
        public void DeleteAnimate2DProperty(int idx)
        {
            ReferenceChecker.DeleteProperty(this, new Property(0, "animate", "Animate", ""), ResourceType.Animate2D, idx, Index);
        }

        /// <summary>
        /// Returns a new list without nulls, so adding to or removing from the result does not
        /// touch the field.
        /// </summary>
        public List<KeyboardGame> GetKeyboardList()
        {
            List<KeyboardGame> childs = new List<KeyboardGame>();
            foreach (KeyboardGame c in keyboard.Where(p => p != null))
                childs.Add(c);
            return childs;
        }
        public List<MouseGame> GetMouseList()
        {
            List<MouseGame> childs = new List<MouseGame>();
            foreach (MouseGame c in mouse.Where(p => p != null))
                childs.Add(c);
            return childs;
        }
        public List<Timer2D> GetTimerList()
        {
            List<Timer2D> childs = new List<Timer2D>();
            foreach (Timer2D c in timer2d.Where(p => p != null))
                childs.Add(c);
            return childs;
        }
        public List<Animate2D> GetAnimateList()
        {
            List<Animate2D> childs = new List<Animate2D>();
            foreach (Animate2D c in animate2d.Where(p => p != null))
                childs.Add(c);
            return childs;
        }

        /// <summary>
        /// Visual controls only, grouped in this fixed type order rather than on-screen order;
        /// keyboards, mice, timers and animations are left out. SetClass copies children in this
        /// order.
        /// </summary>
        public List<Asset> GetChildList()
        {
            List<Asset> childs = new List<Asset>();
            childs.AddRange(text.Where(p => p != null));
            childs.AddRange(image.Where(p => p != null));
            childs.AddRange(textbox.Where(p => p != null));
            childs.AddRange(listbox.Where(p => p != null));
            childs.AddRange(combobox.Where(p => p != null));
            childs.AddRange(videoctrl.Where(p => p != null));
            childs.AddRange(gbutton.Where(p => p != null));
            childs.AddRange(progressbar.Where(p => p != null));
            childs.AddRange(joystickbutton.Where(p => p != null));
            childs.AddRange(viewbox.Where(p => p != null));
            childs.AddRange(soundctrl.Where(p => p != null));
            childs.AddRange(slider.Where(p => p != null));
            return childs;
        }

        /// <summary>
        /// Order comes from the engine's sequential child list; each entry is resolved to its
        /// managed control through resources.GetControlObject, using its index, this screen and its
        /// type.
        /// </summary>
        public List<Asset> GetChildListSequential()
        {
            List<Asset> childs = new List<Asset>();
            var sqListTemp = new List<CA3D_OBJINDEX>();
            App.MainWin.scene.EVNEBEX.GetScreenSequentialChilds_CA3D(Index, sqListTemp);
            foreach (CA3D_OBJINDEX a in sqListTemp)
                childs.Add((Asset)App.MainWin.resources.GetControlObject(a.index, Index, (ControlType)a.type));
            return childs;
        }

        /// <summary>
        /// Reads the i-th keyboard of this screen from the engine into key.
        /// </summary>
        public void GetKeyboard(int i, ref int key)
        {
            MainWindow.EVNEBEX.GetScreenKeyboard_CA3D(Index, i, ref key);
        }
        /// <summary>
        /// Same pattern as AddChild: key is the keyboard's index, and clone skips the engine call.
        /// </summary>
        public void AddKeyboard(int key, bool clone)
        {
            if (!clone)
                MainWindow.EVNEBEX.AddScreenKeyboard_CA3D(Index, key);
            ReferenceChecker.AddProperty(this, new Property(0, "keyboard", "Keyboard", ""), ResourceType.Keyboard, key, Index);
            App.MainWin.scene.UpdateXML();
        }
        public void RemoveKeyboard(int idx)
        {
            MainWindow.EVNEBEX.DeleteScreenKeyboard_CA3D(Index, idx);
            ReferenceChecker.DeleteProperty(this, new Property(0, "keyboard", "Keyboard", ""), ResourceType.Keyboard, idx, Index);
        }

        /// <summary>
        /// The mouse, timer and animate methods below follow the same get, add and remove pattern
        /// as the keyboard methods above.
        /// </summary>
        public void GetMouse(int i, ref int mou)
        {
            MainWindow.EVNEBEX.GetScreenMouse_CA3D(Index, i, ref mou);
        }
        public void AddMouse(int mou, bool clone)
        {
            if (!clone)
                MainWindow.EVNEBEX.AddScreenMouse_CA3D(Index, mou);
            ReferenceChecker.AddProperty(this, new Property(0, "mouse", "Mouse", ""), ResourceType.Mouse, mou, Index);
            App.MainWin.scene.UpdateXML();
        }
        public void RemoveMouse(int idx)
        {
            MainWindow.EVNEBEX.DeleteScreenMouse_CA3D(Index, idx);
            ReferenceChecker.DeleteProperty(this, new Property(0, "mouse", "Mouse", ""), ResourceType.Mouse, idx, Index);
        }

        public void GetTimer2D(int i, ref int tim)
        {
            MainWindow.EVNEBEX.GetScreenTimer2D_CA3D(Index, i, ref tim);
        }
        public void AddTimer2D(int tim, bool clone)
        {
            if (!clone)
                MainWindow.EVNEBEX.AddScreenTimer2D_CA3D(Index, tim);
            ReferenceChecker.AddProperty(this, new Property(0, "timer", "Timer", ""), ResourceType.Timer2D, tim, Index);
            App.MainWin.scene.UpdateXML();
        }
        public void RemoveTimer2D(int idx)
        {
            MainWindow.EVNEBEX.DeleteScreenTimer2D_CA3D(Index, idx);
            ReferenceChecker.DeleteProperty(this, new Property(0, "timer", "Timer", ""), ResourceType.Timer2D, idx, Index);
        }

        public void GetAnimate2D(int i, ref int ani)
        {
            MainWindow.EVNEBEX.GetScreenAnimate2D_CA3D(Index, i, ref ani);
        }
        public void AddAnimate2D(int ani, bool clone)
        {
            if (!clone)
                MainWindow.EVNEBEX.AddScreenAnimate2D_CA3D(Index, ani);
            ReferenceChecker.AddProperty(this, new Property(0, "animate", "Animate", ""), ResourceType.Animate2D, ani, Index);
            App.MainWin.scene.UpdateXML();
        }
        public void RemoveAnimate2D(int idx)
        {
            MainWindow.EVNEBEX.DeleteScreenAnimate2D_CA3D(Index, idx);
            ReferenceChecker.DeleteProperty(this, new Property(0, "animate", "Animate", ""), ResourceType.Animate2D, idx, Index);
        }

        /// <summary>
        /// Deleting does nothing for a screen; its children are cleared through RemoveAllChilds.
        /// </summary>
        public override void Deleting()
        {
        }
        /// <summary>
        /// Each Property name must equal a CA3D_SCREEN field name, because RefrenceDeleting and
        /// UpdateReferences find the field by that name through reflection.
        /// </summary>
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "disact", "Display Action", ""), ResourceType.Action, screen.disact, Index);
            ReferenceChecker.AddProperty(this, new Property(0, "prepea", "Load Action", ""), ResourceType.Action, screen.prepea, Index);
            ReferenceChecker.AddProperty(this, new Property(0, "backbt", "Back Button", ""), ResourceType.Button, screen.backbt, Index);
            ReferenceChecker.AddProperty(this, new Property(0, "backgr", "Background", ""), ResourceType.Texture, screen.backgr, Index);
        }

        /// <summary>
        /// GetClass runs first so the counts (childc, keycou, moucou, animac, timcou) and the index
        /// arrays are current. Every linked object is collected and its reference deleted before
        /// the engine indexes are reset, because the reset runs after the arrays have been read.
        /// The managed lists are cleared last.
        /// </summary>
        public void RemoveAllChilds()
        {
            GetClass();
            List<Asset> Childs2Remove = new List<Asset>();
            for (int i = 0; i < screen.childc; i++)
            {
                Childs2Remove.Add((Asset)App.MainWin.resources.GetControlObject(screen.childs[i].index, Index, (ControlType)screen.childs[i].type));
                // The owner index passed here is -1, while RemoveChild passes this screen's Index.
                ReferenceChecker.DeleteProperty(this, new Property(0, "child", "Child", ""), (ResourceType)screen.childs[i].type, screen.childs[i].index, -1);
            }
            for (int i = 0; i < screen.keycou; i++)
            {
                Childs2Remove.Add((Asset)App.MainWin.resources.GetControlObject(screen.keyboa[i], Index, ControlType.Keyboard));
                ReferenceChecker.DeleteProperty(this, new Property(0, "keyboard", "Keyboard", ""), ResourceType.Keyboard, screen.keyboa[i], -1);
            }
            for (int i = 0; i < screen.moucou; i++)
            {
                Childs2Remove.Add((Asset)App.MainWin.resources.GetControlObject(screen.mouses[i], Index, ControlType.MouseTouch));
                ReferenceChecker.DeleteProperty(this, new Property(0, "mouse", "Mouse", ""), ResourceType.Mouse, screen.mouses[i], -1);
            }
            for (int i = 0; i < screen.animac; i++)
            {
                Childs2Remove.Add((Asset)App.MainWin.resources.GetControlObject(screen.animes[i], Index, ControlType.Animate2D));
                ReferenceChecker.DeleteProperty(this, new Property(0, "animate", "Animate", ""), ResourceType.Animate2D, screen.animes[i], -1);
            }
            for (int i = 0; i < screen.timcou; i++)
            {
                Childs2Remove.Add((Asset)App.MainWin.resources.GetControlObject(screen.timers[i], Index, ControlType.Timer2D));
                ReferenceChecker.DeleteProperty(this, new Property(0, "timer", "Timer", ""), ResourceType.Timer2D, screen.timers[i], -1);
            }
            ReferenceChecker.Delete(Childs2Remove, false, true);
            MainWindow.EVNEBEX.ResetScreenIndexes_CA3D(Index);
            ClearAllChilds();
        }

        /// <summary>
        /// Clears only the managed lists; the engine side is handled by ResetScreenIndexes_CA3D in
        /// RemoveAllChilds.
        /// </summary>
        private void ClearAllChilds()
        {
            text.Clear();
            slider.Clear();
            timer2d.Clear();
            image.Clear();
            mouse.Clear();
            gbutton.Clear();
            textbox.Clear();
            listbox.Clear();
            combobox.Clear();
            videoctrl.Clear();
            viewbox.Clear();
            keyboard.Clear();
            animate2d.Clear();
            soundctrl.Clear();
            progressbar.Clear();
            joystickbutton.Clear();
        }

        /// <summary>
        /// Link-list properties are ignored here; for a scalar link the current record is pulled
        /// first, so that only the named field changes. Example: when the referenced background
        /// texture is deleted, backgr is set to 0 and pushed back.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            if (usage.Property.Name != "child" && usage.Property.Name != "keyboard" && usage.Property.Name != "mouse"
                && usage.Property.Name != "timer" && usage.Property.Name != "animate")
            {
                MainWindow.EVNEBEX.GetScreen_CA3D(Index, screen);
                screen.GetType().GetField(usage.Property.Name).SetValue(screen, 0);
                MainWindow.EVNEBEX.UpdateScreen_CA3D(Index, screen);
                AddToSaveList();
            }
        }

        /// <summary>
        /// Takes obj as the new record, writes each scalar reference's current object Index into
        /// the field of the same name, and then pushes once. Example: a backgr reference whose
        /// object now has Index 7 sets backgr to 7. With a null or empty list, obj is pushed
        /// unchanged.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            screen = obj as CA3D_SCREEN;
            if (References != null && References.Count > 0)
            {
                foreach (var refe in References)
                {
                    if (refe.Property.Name != "child" && refe.Property.Name != "keyboard" && refe.Property.Name != "mouse"
            && refe.Property.Name != "timer" && refe.Property.Name != "animate")
                    {
                        screen.GetType().GetField(refe.Property.Name).SetValue(screen, refe.Object.Index);
                    }
                }
            }
            MainWindow.EVNEBEX.UpdateScreen_CA3D(Index, screen);
        }
    }
}
