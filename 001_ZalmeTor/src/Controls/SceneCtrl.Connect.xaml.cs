namespace ZalmeTor.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Baml2006;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    
    /// <summary>
    /// Interaction logic for SceneCtrl.xaml
    /// </summary>
    public partial class SceneCtrl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.UserControl_MouseDown);
            this.GotFocus += new System.Windows.RoutedEventHandler(this.UserControl_GotFocus);
            this.LostFocus += new System.Windows.RoutedEventHandler(this.UserControl_LostFocus);
            this.AddHandler(TextCompositionManager.PreviewTextInputEvent, new System.Windows.Input.TextCompositionEventHandler(this.UserControl_PreviewTextInput));
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.UserControl_PreviewKeyDown);
            this.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(this.UserControl_PreviewKeyUp);
            return;
            case 2:
            this.borTab = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.btnScr = ((System.Windows.Controls.Button)(target));
            
            #line 52 "..\..\Controls\SceneCtrl.xaml"
            this.btnScr.Click += new System.Windows.RoutedEventHandler(this.btnScr_Click);
            
            #line default
            #line hidden
            return;
            case 4:
            this.cbxScreens = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 5:
            this.btnLvl = ((System.Windows.Controls.Button)(target));
            
            #line 54 "..\..\Controls\SceneCtrl.xaml"
            this.btnLvl.Click += new System.Windows.RoutedEventHandler(this.btnLvl_Click);
            
            #line default
            #line hidden
            return;
            case 6:
            this.cbxLevels = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 7:
            this.btnObj = ((System.Windows.Controls.Button)(target));
            
            #line 55 "..\..\Controls\SceneCtrl.xaml"
            this.btnObj.Click += new System.Windows.RoutedEventHandler(this.BtnObj_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            this.btnGam = ((System.Windows.Controls.Button)(target));
            
            #line 57 "..\..\Controls\SceneCtrl.xaml"
            this.btnGam.Click += new System.Windows.RoutedEventHandler(this.btnGam_Click);
            
            #line default
            #line hidden
            return;
            case 9:
            this.tbkSceneName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.cbxZoom = ((System.Windows.Controls.ComboBox)(target));
            
            #line 59 "..\..\Controls\SceneCtrl.xaml"
            this.cbxZoom.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxZoom_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 11:
            this.btnResolution = ((System.Windows.Controls.Button)(target));
            
            #line 61 "..\..\Controls\SceneCtrl.xaml"
            this.btnResolution.Click += new System.Windows.RoutedEventHandler(this.BtnResolution_Click);
            
            #line default
            #line hidden
            return;
            case 12:
            this.popResolution = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 13:
            this.cbxResolution = ((System.Windows.Controls.ComboBox)(target));
            
            #line 63 "..\..\Controls\SceneCtrl.xaml"
            this.cbxResolution.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxResolution_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 14:
            this.cbxSimulation = ((System.Windows.Controls.ComboBox)(target));
            
            #line 64 "..\..\Controls\SceneCtrl.xaml"
            this.cbxSimulation.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxSimulation_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 15:
            this.btnRestoreResolution = ((System.Windows.Controls.Button)(target));
            
            #line 65 "..\..\Controls\SceneCtrl.xaml"
            this.btnRestoreResolution.Click += new System.Windows.RoutedEventHandler(this.BtnRestoreResolution_Click);
            
            #line default
            #line hidden
            return;
            case 16:
            this.borToolbar = ((System.Windows.Controls.Border)(target));
            return;
            case 17:
            this.stkMain = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 18:
            this.btnSelectArrow = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 70 "..\..\Controls\SceneCtrl.xaml"
            this.btnSelectArrow.Checked += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Checked);
            
            #line default
            #line hidden
            
            #line 70 "..\..\Controls\SceneCtrl.xaml"
            this.btnSelectArrow.Unchecked += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Unchecked);
            
            #line default
            #line hidden
            
            #line 70 "..\..\Controls\SceneCtrl.xaml"
            this.btnSelectArrow.Click += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Click);
            
            #line default
            #line hidden
            return;
            case 19:
            this.btnSelectRect = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 71 "..\..\Controls\SceneCtrl.xaml"
            this.btnSelectRect.Checked += new System.Windows.RoutedEventHandler(this.BtnSelectRect_Checked);
            
            #line default
            #line hidden
            
            #line 71 "..\..\Controls\SceneCtrl.xaml"
            this.btnSelectRect.Unchecked += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Unchecked);
            
            #line default
            #line hidden
            
            #line 71 "..\..\Controls\SceneCtrl.xaml"
            this.btnSelectRect.Click += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Click);
            
            #line default
            #line hidden
            return;
            case 20:
            this.btnMove = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 74 "..\..\Controls\SceneCtrl.xaml"
            this.btnMove.Checked += new System.Windows.RoutedEventHandler(this.BtnMove_Checked);
            
            #line default
            #line hidden
            
            #line 74 "..\..\Controls\SceneCtrl.xaml"
            this.btnMove.Unchecked += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Unchecked);
            
            #line default
            #line hidden
            
            #line 74 "..\..\Controls\SceneCtrl.xaml"
            this.btnMove.Click += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Click);
            
            #line default
            #line hidden
            return;
            case 21:
            this.btnRotate = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 75 "..\..\Controls\SceneCtrl.xaml"
            this.btnRotate.Checked += new System.Windows.RoutedEventHandler(this.BtnRotate_Checked);
            
            #line default
            #line hidden
            
            #line 75 "..\..\Controls\SceneCtrl.xaml"
            this.btnRotate.Unchecked += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Unchecked);
            
            #line default
            #line hidden
            
            #line 75 "..\..\Controls\SceneCtrl.xaml"
            this.btnRotate.Click += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Click);
            
            #line default
            #line hidden
            return;
            case 22:
            this.btnScale = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 76 "..\..\Controls\SceneCtrl.xaml"
            this.btnScale.Checked += new System.Windows.RoutedEventHandler(this.BtnScale_Checked);
            
            #line default
            #line hidden
            
            #line 76 "..\..\Controls\SceneCtrl.xaml"
            this.btnScale.Unchecked += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Unchecked);
            
            #line default
            #line hidden
            
            #line 76 "..\..\Controls\SceneCtrl.xaml"
            this.btnScale.Click += new System.Windows.RoutedEventHandler(this.BtnSelectArrow_Click);
            
            #line default
            #line hidden
            return;
            case 23:
            this.btnRenderGrid2D = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 79 "..\..\Controls\SceneCtrl.xaml"
            this.btnRenderGrid2D.Click += new System.Windows.RoutedEventHandler(this.BtnSetRenderSettings_Click);
            
            #line default
            #line hidden
            return;
            case 24:
            this.btnRenderGrid3D = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 81 "..\..\Controls\SceneCtrl.xaml"
            this.btnRenderGrid3D.Click += new System.Windows.RoutedEventHandler(this.BtnSetRenderSettings_Click);
            
            #line default
            #line hidden
            return;
            case 25:
            this.stk2D = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 26:
            
            #line 84 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 27:
            
            #line 85 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 28:
            
            #line 86 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 29:
            
            #line 87 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 30:
            
            #line 88 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 31:
            
            #line 89 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 32:
            
            #line 90 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 33:
            
            #line 91 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 34:
            
            #line 92 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnCtrlAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 35:
            this.stk3D = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 36:
            this.btnRenderBBox = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 96 "..\..\Controls\SceneCtrl.xaml"
            this.btnRenderBBox.Click += new System.Windows.RoutedEventHandler(this.BtnSetRenderSettings_Click);
            
            #line default
            #line hidden
            return;
            case 37:
            this.btnMoveCamera = ((ZalmeTor.UserControls.ToolBoxListButton)(target));
            return;
            case 38:
            this.btnFitToObject = ((System.Windows.Controls.Button)(target));
            
            #line 99 "..\..\Controls\SceneCtrl.xaml"
            this.btnFitToObject.Click += new System.Windows.RoutedEventHandler(this.BtnFitToObject_Click);
            
            #line default
            #line hidden
            return;
            case 39:
            this.btnEnablePhysix = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 100 "..\..\Controls\SceneCtrl.xaml"
            this.btnEnablePhysix.Click += new System.Windows.RoutedEventHandler(this.BtnEnablePhysix_Click);
            
            #line default
            #line hidden
            return;
            case 40:
            this.btnResetLevel = ((System.Windows.Controls.Button)(target));
            
            #line 102 "..\..\Controls\SceneCtrl.xaml"
            this.btnResetLevel.Click += new System.Windows.RoutedEventHandler(this.BtnResetLevel_Click);
            
            #line default
            #line hidden
            return;
            case 41:
            this.stk2DCol2 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 42:
            this.tlxKeyb = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 43:
            this.tlxMous = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 44:
            this.tlxAnim = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 45:
            this.tlxTimr = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 46:
            this.stkObjectBox = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 47:
            this.btnGizmoAxis = ((ZalmeTor.UserControls.SubToolBoxButton)(target));
            return;
            case 48:
            this.btnAxisX = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 113 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisX.Checked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Checked);
            
            #line default
            #line hidden
            
            #line 113 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisX.Unchecked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Unchecked);
            
            #line default
            #line hidden
            return;
            case 49:
            this.btnAxisY = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 114 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisY.Checked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Checked);
            
            #line default
            #line hidden
            
            #line 114 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisY.Unchecked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Unchecked);
            
            #line default
            #line hidden
            return;
            case 50:
            this.btnAxisZ = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 115 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisZ.Checked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Checked);
            
            #line default
            #line hidden
            
            #line 115 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisZ.Unchecked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Unchecked);
            
            #line default
            #line hidden
            return;
            case 51:
            this.btnAxisXY = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 118 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisXY.Checked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Checked);
            
            #line default
            #line hidden
            
            #line 118 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisXY.Unchecked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Unchecked);
            
            #line default
            #line hidden
            return;
            case 52:
            this.btnAxisXZ = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 119 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisXZ.Checked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Checked);
            
            #line default
            #line hidden
            
            #line 119 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisXZ.Unchecked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Unchecked);
            
            #line default
            #line hidden
            return;
            case 53:
            this.btnAxisYZ = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 120 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisYZ.Checked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Checked);
            
            #line default
            #line hidden
            
            #line 120 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisYZ.Unchecked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Unchecked);
            
            #line default
            #line hidden
            return;
            case 54:
            this.btnAxisXYZ = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 121 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisXYZ.Checked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Checked);
            
            #line default
            #line hidden
            
            #line 121 "..\..\Controls\SceneCtrl.xaml"
            this.btnAxisXYZ.Unchecked += new System.Windows.RoutedEventHandler(this.BtnAxisX_Unchecked);
            
            #line default
            #line hidden
            return;
            case 55:
            
            #line 129 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 56:
            
            #line 130 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 57:
            
            #line 131 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 58:
            
            #line 132 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 59:
            
            #line 133 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 60:
            
            #line 134 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 61:
            
            #line 135 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 62:
            
            #line 136 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 63:
            
            #line 137 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 64:
            
            #line 142 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 65:
            
            #line 143 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 66:
            
            #line 144 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 67:
            
            #line 145 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 68:
            
            #line 146 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 69:
            
            #line 147 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 70:
            
            #line 148 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 71:
            
            #line 149 "..\..\Controls\SceneCtrl.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BtnObjectAlignment_Click);
            
            #line default
            #line hidden
            return;
            case 72:
            this.btnViews = ((ZalmeTor.UserControls.SubToolBoxButton)(target));
            return;
            case 73:
            this.btnPerspective = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 153 "..\..\Controls\SceneCtrl.xaml"
            this.btnPerspective.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 74:
            this.btnFront = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 154 "..\..\Controls\SceneCtrl.xaml"
            this.btnFront.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 75:
            this.btnTop = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 155 "..\..\Controls\SceneCtrl.xaml"
            this.btnTop.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 76:
            this.btnLeft = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 156 "..\..\Controls\SceneCtrl.xaml"
            this.btnLeft.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 77:
            this.btnRight = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 157 "..\..\Controls\SceneCtrl.xaml"
            this.btnRight.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 78:
            this.btnBack = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 158 "..\..\Controls\SceneCtrl.xaml"
            this.btnBack.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 79:
            this.btnBottom = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 159 "..\..\Controls\SceneCtrl.xaml"
            this.btnBottom.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 80:
            this.btn2DView = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 160 "..\..\Controls\SceneCtrl.xaml"
            this.btn2DView.Checked += new System.Windows.RoutedEventHandler(this.BtnPerspective_Checked);
            
            #line default
            #line hidden
            return;
            case 81:
            this.btnRenderMode = ((ZalmeTor.UserControls.SubToolBoxButton)(target));
            return;
            case 82:
            this.btnSolid = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 164 "..\..\Controls\SceneCtrl.xaml"
            this.btnSolid.Checked += new System.Windows.RoutedEventHandler(this.BtnSolid_Checked);
            
            #line default
            #line hidden
            return;
            case 83:
            this.btnWireframe = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 165 "..\..\Controls\SceneCtrl.xaml"
            this.btnWireframe.Checked += new System.Windows.RoutedEventHandler(this.BtnSolid_Checked);
            
            #line default
            #line hidden
            return;
            case 84:
            this.stkControlBox = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 85:
            this.tlxText = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 86:
            this.tlxTBox = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 87:
            this.tlxImag = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 88:
            this.tlxLink = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 89:
            this.tlxChbx = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 90:
            this.tlxOnOf = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 91:
            this.tlxButt = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 92:
            this.tlxProg = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 93:
            this.tlxJoys = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 94:
            this.tlxSoun = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 95:
            this.tlxVide = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 96:
            this.tlxSlid = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 97:
            this.tlxView = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 98:
            this.tlxLstB = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 99:
            this.tlxComB = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 100:
            this.stk3DCol2 = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 101:
            this.tlxBasObj = ((ZalmeTor.UserControls.SubToolBoxButton)(target));
            return;
            case 102:
            this.tlxLineOb = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 103:
            this.tlxSpliOb = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 104:
            this.tlxPlaneO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 105:
            this.tlxBoxObj = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 106:
            this.tlxSpherO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 107:
            this.tlxCylinO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 108:
            this.tlxPyramO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 109:
            this.tlxConeOb = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 110:
            this.tlxLightO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 111:
            this.tlxCamera = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 112:
            this.tlxSoundB = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 113:
            this.tlxAreaOb = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 114:
            this.tlxBillbo = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 115:
            this.tlxElfObj = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 116:
            this.tlxPartic = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 117:
            this.tlxAuraOb = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 118:
            this.tlxAnimat = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 119:
            this.tlxContro = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 120:
            this.tlxTimerO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 121:
            this.tlxVehicl = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 122:
            this.tlxGroupO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 123:
            this.tlxHumanO = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 124:
            this.tlxPProce = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 125:
            this.tlxTerrai = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 126:
            this.tlxFog = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 127:
            this.tlxWater = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 128:
            this.tlxSkyBox = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 129:
            this.tlxSkyDom = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 130:
            this.tlxMeshOb = ((ZalmeTor.UserControls.ToolBoxDragableButton)(target));
            return;
            case 131:
            this.colScreen = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 132:
            this.colXml = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 133:
            this.rowScreen = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 134:
            this.rowXml = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 135:
            this.borOut = ((System.Windows.Controls.Border)(target));
            
            #line 325 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.Loaded += new System.Windows.RoutedEventHandler(this.borOut_Loaded);
            
            #line default
            #line hidden
            
            #line 325 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.SizeChanged += new System.Windows.SizeChangedEventHandler(this.borOut_SizeChanged);
            
            #line default
            #line hidden
            
            #line 326 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.Unloaded += new System.Windows.RoutedEventHandler(this.borOut_Unloaded);
            
            #line default
            #line hidden
            
            #line 329 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BorOut_MouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 330 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.MouseMove += new System.Windows.Input.MouseEventHandler(this.BorOut_MouseMove);
            
            #line default
            #line hidden
            
            #line 331 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.BorOut_MouseLeftButtonUp);
            
            #line default
            #line hidden
            
            #line 332 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BorOut_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 333 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BorOut_MouseRightButtonDown);
            
            #line default
            #line hidden
            
            #line 334 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.BorOut_MouseRightButtonUp);
            
            #line default
            #line hidden
            
            #line 335 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.BorOut_MouseWheel);
            
            #line default
            #line hidden
            
            #line 336 "..\..\Controls\SceneCtrl.xaml"
            this.borOut.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.BorOut_MouseDown);
            
            #line default
            #line hidden
            return;
            case 136:
            this.borRen = ((System.Windows.Controls.Border)(target));
            
            #line 348 "..\..\Controls\SceneCtrl.xaml"
            this.borRen.Drop += new System.Windows.DragEventHandler(this.BorRen_Drop);
            
            #line default
            #line hidden
            return;
            case 137:
            this.borLaunch = ((System.Windows.Controls.Border)(target));
            
            #line 368 "..\..\Controls\SceneCtrl.xaml"
            this.borLaunch.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BorLaunch_MouseLeftButtonDown);
            
            #line default
            #line hidden
            
            #line 369 "..\..\Controls\SceneCtrl.xaml"
            this.borLaunch.MouseMove += new System.Windows.Input.MouseEventHandler(this.BorLaunch_MouseMove);
            
            #line default
            #line hidden
            
            #line 370 "..\..\Controls\SceneCtrl.xaml"
            this.borLaunch.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.BorLaunch_MouseLeftButtonUp);
            
            #line default
            #line hidden
            
            #line 371 "..\..\Controls\SceneCtrl.xaml"
            this.borLaunch.MouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BorLaunch_MouseRightButtonDown);
            
            #line default
            #line hidden
            
            #line 372 "..\..\Controls\SceneCtrl.xaml"
            this.borLaunch.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.BorLaunch_MouseRightButtonUp);
            
            #line default
            #line hidden
            
            #line 373 "..\..\Controls\SceneCtrl.xaml"
            this.borLaunch.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.BorLaunch_MouseWheel);
            
            #line default
            #line hidden
            
            #line 374 "..\..\Controls\SceneCtrl.xaml"
            this.borLaunch.PreviewLostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(this.BorLaunch_PreviewLostKeyboardFocus);
            
            #line default
            #line hidden
            return;
            case 138:
            this.griXmlPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 139:
            this.borXmlToolbar = ((System.Windows.Controls.Border)(target));
            return;
            case 140:
            this.btnXmlHide = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            
            #line 385 "..\..\Controls\SceneCtrl.xaml"
            this.btnXmlHide.Click += new System.Windows.RoutedEventHandler(this.BtnXmlHide_Click);
            
            #line default
            #line hidden
            return;
            case 141:
            this.btnXmlDownRightSide = ((System.Windows.Controls.Button)(target));
            
            #line 389 "..\..\Controls\SceneCtrl.xaml"
            this.btnXmlDownRightSide.Click += new System.Windows.RoutedEventHandler(this.BtnXmlDownRightSide_Click);
            
            #line default
            #line hidden
            return;
            case 142:
            this.imgXmlSide = ((System.Windows.Controls.Image)(target));
            return;
            case 143:
            this.cceXml = ((CCodeEditorLib.CodeEditor)(target));
            
            #line 394 "..\..\Controls\SceneCtrl.xaml"
            this.cceXml.XmlChanged += new CCodeEditorLib.CodeEditor.XMLChangedHandler(this.CceXml_XmlChanged);
            
            #line default
            #line hidden
            return;
            case 144:
            this.grpHor = ((System.Windows.Controls.GridSplitter)(target));
            return;
            case 145:
            this.grpVer = ((System.Windows.Controls.GridSplitter)(target));
            return;
            case 146:
            this.timeLine = ((ZalmeTor.UserControls.TimeLine)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        /// <summary>
        /// Delete Callback
        /// </summary>
        public delegate void DeleteCallBack();
        
        /// <summary>
        /// Object Selector Callback
        /// </summary>
        public delegate void ObjectSelectorCallBack(bool res, int index, int level, ZalmeTor.Source.ObjectType type);

        /// <summary>
        /// Selection Point Callback
        /// </summary>
        public delegate void SelectionPointCallBack(CA3DCLR.CA3D_VEC3 point);

        /// <summary>
        /// Color Picker Callback
        /// </summary>
        public delegate void ColorPickerCallBack(bool res);
    }
}
