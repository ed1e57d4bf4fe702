namespace ZalmeTor.Controls
{
    #region Using Directives

    using System.Windows;
    using C3D;
    using GalraNo;
    using ZalmeTor.UserControls;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using CData_Shared;
    using ZalmeTor.Classes;

    #endregion Using Directives

    public partial class ObjectCtrl : UserControl, System.Windows.Markup.IComponentConnector
    {
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
            ((ZalmeTor.Controls.ObjectCtrl)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.UserControl_Unloaded);
            break;
            case 2:
            this.btnPagingPrev = ((System.Windows.Controls.Button)(target));
            this.btnPagingPrev.Click += new System.Windows.RoutedEventHandler(this.BtnPagingPrev_Click);
            break;
            case 3:
            this.btnPagingNext = ((System.Windows.Controls.Button)(target));
            this.btnPagingNext.Click += new System.Windows.RoutedEventHandler(this.BtnPagingNext_Click);
            break;
            case 4:
            this.btnResetAllProps = ((System.Windows.Controls.Button)(target));
            this.btnResetAllProps.Click += new System.Windows.RoutedEventHandler(this.BtnResetAllProps_Click);
            break;
            case 5:
            this.tbxName = ((ZalmeTor.UserControls.NameBox)(target));
            return;
            case 6:
            this.chxObjVisibl = ((System.Windows.Controls.CheckBox)(target));
            this.chxObjVisibl.Click += new System.Windows.RoutedEventHandler(this.ChxObjVisibl_Click);
            break;
            case 7:
            this.chxObjVisiIA = ((System.Windows.Controls.CheckBox)(target));
            this.chxObjVisiIA.Click += new System.Windows.RoutedEventHandler(this.ChxObjVisiIA_Click);
            break;
            case 8:
            this.chxObjDisTes = ((System.Windows.Controls.CheckBox)(target));
            this.chxObjDisTes.Click += new System.Windows.RoutedEventHandler(this.ChxObjDisTes_Click);
            break;
            case 9:
            this.chxObjFogEff = ((System.Windows.Controls.CheckBox)(target));
            this.chxObjFogEff.Click += new System.Windows.RoutedEventHandler(this.ChxObjFogEff_Click);
            break;
            case 10:
            this.chxObjEnable = ((System.Windows.Controls.CheckBox)(target));
            this.chxObjEnable.Click += new System.Windows.RoutedEventHandler(this.ChxObjEnable_Click);
            break;
            case 11:
            this.chxObjShadow = ((System.Windows.Controls.CheckBox)(target));
            this.chxObjShadow.Click += new System.Windows.RoutedEventHandler(this.ChxObjShadow_Click);
            break;
            case 12:
            this.cbxObjBlendv = ((System.Windows.Controls.ComboBox)(target));
            this.cbxObjBlendv.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxObjBlendv_SelectionChanged);
            break;
            case 13:
            this.vecObjCenter = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 14:
            this.vecObjScalev = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 15:
            this.vecObjRotati = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 16:
            this.vecObjPositi = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 17:
            this.cbxObjGroTag = ((System.Windows.Controls.ComboBox)(target));
            this.cbxObjGroTag.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxObjGroTag_SelectionChanged);
            break;
            case 18:
            this.tbxObjGroTag = ((System.Windows.Controls.TextBox)(target));
            return;
            case 19:
            this.btnSetCollisionID = ((System.Windows.Controls.Button)(target));
            this.btnSetCollisionID.Click += new System.Windows.RoutedEventHandler(this.BtnSetCollisionID_Click);
            break;
            case 20:
            this.tbxObjGTagID = ((System.Windows.Controls.TextBox)(target));
            return;
            case 21:
            this.expMotionTexture = ((System.Windows.Controls.Expander)(target));
            return;
            case 22:
            this.chxMotEnable = ((System.Windows.Controls.CheckBox)(target));
            this.chxMotEnable.Click += new System.Windows.RoutedEventHandler(this.ChxMotEnable_Click);
            break;
            case 23:
            this.nudMotUSpeed = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 24:
            this.nudMotVSpeed = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 25:
            this.expSoundBox = ((System.Windows.Controls.Expander)(target));
            return;
            case 26:
            this.chxSbxAutPly = ((System.Windows.Controls.CheckBox)(target));
            this.chxSbxAutPly.Click += new System.Windows.RoutedEventHandler(this.ChxSbxAutPly_Click);
            break;
            case 27:
            this.chxSbxLopPly = ((System.Windows.Controls.CheckBox)(target));
            this.chxSbxLopPly.Click += new System.Windows.RoutedEventHandler(this.ChxSbxLopPly_Click);
            break;
            case 28:
            this.chxSbxBakgnd = ((System.Windows.Controls.CheckBox)(target));
            this.chxSbxBakgnd.Click += new System.Windows.RoutedEventHandler(this.ChxSbxBakgnd_Click);
            break;
            case 29:
            this.nudSbxRadius = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 30:
            this.nudSbxVolume = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 31:
            this.nudSbxSpeedp = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 32:
            this.cbxSbxSndFil = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 33:
            this.btnSbxSndPly = ((System.Windows.Controls.Button)(target));
            this.btnSbxSndPly.Click += new System.Windows.RoutedEventHandler(this.BtnSbxSndPly_Click);
            break;
            case 34:
            this.btnSbxSndStp = ((System.Windows.Controls.Button)(target));
            this.btnSbxSndStp.Click += new System.Windows.RoutedEventHandler(this.BtnSbxSndStp_Click);
            break;
            case 35:
            this.expParticleSystem = ((System.Windows.Controls.Expander)(target));
            return;
            case 36:
            this.cbxPSYSample = ((System.Windows.Controls.ComboBox)(target));
            this.cbxPSYSample.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxPSYSample_SelectionChanged);
            break;
            case 37:
            this.chxPSYRepeat = ((System.Windows.Controls.CheckBox)(target));
            this.chxPSYRepeat.Click += new System.Windows.RoutedEventHandler(this.ChxPSYRepeat_Click);
            break;
            case 38:
            this.chxPSYRotate = ((System.Windows.Controls.CheckBox)(target));
            this.chxPSYRotate.Click += new System.Windows.RoutedEventHandler(this.ChxPSYRotate_Click);
            break;
            case 39:
            this.chxPSYResist = ((System.Windows.Controls.CheckBox)(target));
            this.chxPSYResist.Click += new System.Windows.RoutedEventHandler(this.ChxPSYResist_Click);
            break;
            case 40:
            this.nudPSYMaxPar = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 41:
            this.nudPSYNumRel = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 42:
            this.nudPSYRelInt = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 43:
            this.nudPSYFirSiz = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 44:
            this.nudPSYLasSiz = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 45:
            this.nudPSYLifSyc = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 46:
            this.nudPSYVelVar = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 47:
            this.nudPSYSpeedP = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 48:
            this.cpkPSYFColor = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 49:
            this.cpkPSYLColor = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 50:
            this.cbxPSYTextur = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 51:
            this.cbxPSYShader = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 52:
            this.vecPSYVeloci = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 53:
            this.vecPSYGravit = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 54:
            this.vecPSYWindDi = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 55:
            this.lbxPSYPlnLst = ((System.Windows.Controls.ListBox)(target));
            this.lbxPSYPlnLst.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.LbxPSYPlnLst_SelectionChanged);
            break;
            case 56:
            this.btnAdd = ((System.Windows.Controls.Button)(target));
            this.btnAdd.Click += new System.Windows.RoutedEventHandler(this.BtnAdd_Click);
            break;
            case 57:
            this.btnDel = ((System.Windows.Controls.Button)(target));
            this.btnDel.Click += new System.Windows.RoutedEventHandler(this.BtnDel_Click);
            break;
            case 58:
            this.nudPSYBouFac = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 59:
            this.cbxPSYColRes = ((System.Windows.Controls.ComboBox)(target));
            this.cbxPSYColRes.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxPSYColRes_SelectionChanged);
            break;
            case 60:
            this.vecPSYPlnPos = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 61:
            this.vecPSYPlnNor = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 62:
            this.expBillboard = ((System.Windows.Controls.Expander)(target));
            return;
            case 63:
            this.chxBilUseMat = ((System.Windows.Controls.CheckBox)(target));
            this.chxBilUseMat.Click += new System.Windows.RoutedEventHandler(this.ChxBilUseMat_Click);
            break;
            case 64:
            this.chxBilUseAni = ((System.Windows.Controls.CheckBox)(target));
            this.chxBilUseAni.Click += new System.Windows.RoutedEventHandler(this.ChxBilUseAni_Click);
            break;
            case 65:
            this.nudBilWidthb = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 66:
            this.nudBilHeight = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 67:
            this.nudBilUTextu = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 68:
            this.nudBilVTextu = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 69:
            this.nudBilOffseX = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 70:
            this.nudBilOffseY = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 71:
            this.cpkBilColorb = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 72:
            this.astBilTextur = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 73:
            this.astBilShader = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 74:
            this.astBilLookat = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 75:
            this.expElf = ((System.Windows.Controls.Expander)(target));
            return;
            case 76:
            this.chxElfUpdRot = ((System.Windows.Controls.CheckBox)(target));
            this.chxElfUpdRot.Click += new System.Windows.RoutedEventHandler(this.ChxElfUpdRot_Click);
            break;
            case 77:
            this.chxElfUpdScl = ((System.Windows.Controls.CheckBox)(target));
            this.chxElfUpdScl.Click += new System.Windows.RoutedEventHandler(this.ChxElfUpdScl_Click);
            break;
            case 78:
            this.astElfShellO = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 79:
            this.expCamera = ((System.Windows.Controls.Expander)(target));
            return;
            case 80:
            this.cbxCamModeTy = ((System.Windows.Controls.ComboBox)(target));
            this.cbxCamModeTy.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxCamModeTy_SelectionChanged);
            break;
            case 81:
            this.chxCamRLimEn = ((System.Windows.Controls.CheckBox)(target));
            this.chxCamRLimEn.Checked += new System.Windows.RoutedEventHandler(this.ChxCamRLimEn_Checked);
            this.chxCamRLimEn.Unchecked += new System.Windows.RoutedEventHandler(this.ChxCamRLimEn_Unchecked);
            break;
            case 82:
            this.chxCamEnablP = ((System.Windows.Controls.CheckBox)(target));
            this.chxCamEnablP.Click += new System.Windows.RoutedEventHandler(this.ChxCamEnablP_Click);
            break;
            case 83:
            this.nudCamZNearv = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 84:
            this.nudCamZFarva = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 85:
            this.nudCamFovCam = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 86:
            this.nudCamFolDis = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 87:
            this.nudCamOVDDis = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 88:
            this.vecCamTarVec = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 89:
            this.vecCamTarAdd = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 90:
            this.vecCamCamAdd = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 91:
            this.astCamTarget = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 92:
            this.astCamFollow = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 93:
            this.btnCamView = ((System.Windows.Controls.Button)(target));
            this.btnCamView.Click += new System.Windows.RoutedEventHandler(this.BtnCamView_Click);
            break;
            case 94:
            this.expCamRLimEn = ((System.Windows.Controls.Expander)(target));
            return;
            case 95:
            this.vecCamRLiMin = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 96:
            this.vecCamRLiMax = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 97:
            this.expAnimateMesh = ((System.Windows.Controls.Expander)(target));
            return;
            case 98:
            this.chxAmePlayAn = ((System.Windows.Controls.CheckBox)(target));
            this.chxAmePlayAn.Click += new System.Windows.RoutedEventHandler(this.ChxAmePlayAn_Click);
            break;
            case 99:
            this.chxAmeSAfter = ((System.Windows.Controls.CheckBox)(target));
            this.chxAmeSAfter.Click += new System.Windows.RoutedEventHandler(this.ChxAmeSAfter_Click);
            break;
            case 100:
            this.astAmeAction = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 101:
            this.cbxAmeAnimat = ((System.Windows.Controls.ComboBox)(target));
            this.cbxAmeAnimat.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxAmeAnimat_SelectionChanged);
            break;
            case 102:
            this.tbkAmeDurati = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 103:
            this.nudAmeSpeeda = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 104:
            this.btnAmeDefSpe = ((System.Windows.Controls.Button)(target));
            this.btnAmeDefSpe.Click += new System.Windows.RoutedEventHandler(this.BtnAmeDefSpe_Click);
            break;
            case 105:
            this.expAnimate = ((System.Windows.Controls.Expander)(target));
            return;
            case 106:
            this.row0 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 107:
            this.row1 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 108:
            this.row2 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 109:
            this.row3 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 110:
            this.row4 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 111:
            this.row5 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 112:
            this.row6 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 113:
            this.row7 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 114:
            this.row16 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 115:
            this.row17 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 116:
            this.row8 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 117:
            this.row9 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 118:
            this.row10 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 119:
            this.row11 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 120:
            this.row12 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 121:
            this.row13 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 122:
            this.row14 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 123:
            this.row15 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 124:
            this.cbxAniAniTyp = ((System.Windows.Controls.ComboBox)(target));
            this.cbxAniAniTyp.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxAniAniTyp_SelectionChanged);
            this.cbxAniAniTyp.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.CbxAniAniTyp_PreviewMouseDown);
            break;
            case 125:
            this.chxAniPlayAn = ((System.Windows.Controls.CheckBox)(target));
            this.chxAniPlayAn.Click += new System.Windows.RoutedEventHandler(this.ChxAniPlayAn_Click);
            break;
            case 126:
            this.chxAniSAfter = ((System.Windows.Controls.CheckBox)(target));
            this.chxAniSAfter.Click += new System.Windows.RoutedEventHandler(this.ChxAniSAfter_Click);
            break;
            case 127:
            this.chxAniReseta = ((System.Windows.Controls.CheckBox)(target));
            this.chxAniReseta.Click += new System.Windows.RoutedEventHandler(this.ChxAniReseta_Click);
            break;
            case 128:
            this.tbkAniSpe = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 129:
            this.nudAniSpeedv = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 130:
            this.tbkAniDeg = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 131:
            this.nudAniDegree = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 132:
            this.tbkAniMin = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 133:
            this.nudAniMinVal = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 134:
            this.tbkAniMax = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 135:
            this.nudAniMaxVal = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 136:
            this.tbkAniMinTim = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 137:
            this.nudAniMinTim = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 138:
            this.tbkAniMaxTim = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 139:
            this.nudAniMaxTim = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 140:
            this.tbkAniDes = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 141:
            this.vecAniAddVec = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 142:
            this.vecAniLockVe = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 143:
            this.astAniAction = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 144:
            this.astAniSActio = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 145:
            this.tbkAniObj = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 146:
            this.astAniObject = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 147:
            this.tbkAniFol = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 148:
            this.astAniFolObj = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 149:
            this.cbxAniMoAxis = ((System.Windows.Controls.ComboBox)(target));
            this.cbxAniMoAxis.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxAniMoAxis_SelectionChanged);
            break;
            case 150:
            this.lstAniAddion = ((ZalmeTor.Controls.AssetListCtrl)(target));
            return;
            case 151:
            this.btnAniDelAOj = ((System.Windows.Controls.Button)(target));
            this.btnAniDelAOj.Click += new System.Windows.RoutedEventHandler(this.BtnAniDelAOj_Click);
            break;
            case 152:
            this.astAniAddAOj = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 153:
            this.expController = ((System.Windows.Controls.Expander)(target));
            return;
            case 154:
            this.rowConDir = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 155:
            this.rowConSha = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 156:
            this.rowConRad = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 157:
            this.rowConHei = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 158:
            this.rowConMin = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 159:
            this.rowConMax = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 160:
            this.rowConCom = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 161:
            this.rowConRot = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 162:
            this.rowConSAc = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 163:
            this.rowConObj = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 164:
            this.cbxConCheTyp = ((System.Windows.Controls.ComboBox)(target));
            this.cbxConCheTyp.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxConCheTyp_SelectionChanged);
            break;
            case 165:
            this.chxConRuneve = ((System.Windows.Controls.CheckBox)(target));
            this.chxConRuneve.Click += new System.Windows.RoutedEventHandler(this.ChxConRuneve_Click);
            break;
            case 166:
            this.chxConDirect = ((System.Windows.Controls.CheckBox)(target));
            this.chxConDirect.Click += new System.Windows.RoutedEventHandler(this.ChxConDirect_Click);
            break;
            case 167:
            this.chxConInShap = ((System.Windows.Controls.CheckBox)(target));
            this.chxConInShap.Click += new System.Windows.RoutedEventHandler(this.ChxConInShap_Click);
            break;
            case 168:
            this.nudConChecTi = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 169:
            this.tbkConDisRad = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 170:
            this.nudConDisRad = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 171:
            this.tbkConHeight = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 172:
            this.nudConHeight = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 173:
            this.tbkConMinVec = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 174:
            this.vecConMinVec = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 175:
            this.tbkConMaxVec = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 176:
            this.vecConMaxVec = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 177:
            this.cbxConCompar = ((System.Windows.Controls.ComboBox)(target));
            this.cbxConCompar.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxConCompar_SelectionChanged);
            break;
            case 178:
            this.cbxConRotAxi = ((System.Windows.Controls.ComboBox)(target));
            this.cbxConRotAxi.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxConRotAxi_SelectionChanged);
            break;
            case 179:
            this.astConAction = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 180:
            this.astConiActio = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 181:
            this.rowConSOb = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 182:
            this.cbxConObjTyp = ((System.Windows.Controls.ComboBox)(target));
            this.cbxConObjTyp.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxConObjTyp_SelectionChanged);
            break;
            case 183:
            this.tbkConSObjec = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 184:
            this.astConSObjec = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 185:
            this.tbkConObGTID = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 186:
            this.cbxConObGTID = ((System.Windows.Controls.ComboBox)(target));
            this.cbxConObGTID.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxConObGTID_SelectionChanged);
            break;
            case 187:
            this.gbxConObj = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 188:
            this.lstConFsObjs = ((ZalmeTor.Controls.AssetListCtrl)(target));
            return;
            case 189:
            this.btnConDelFOj = ((System.Windows.Controls.Button)(target));
            this.btnConDelFOj.Click += new System.Windows.RoutedEventHandler(this.BtnConDelFOj_Click);
            break;
            case 190:
            this.astConAddFOj = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 191:
            this.expTimer = ((System.Windows.Controls.Expander)(target));
            return;
            case 192:
            this.chxTimEnable = ((System.Windows.Controls.CheckBox)(target));
            this.chxTimEnable.Click += new System.Windows.RoutedEventHandler(this.ChxTimEnable_Click);
            break;
            case 193:
            this.chxTimOnceru = ((System.Windows.Controls.CheckBox)(target));
            this.chxTimOnceru.Click += new System.Windows.RoutedEventHandler(this.ChxTimOnceru_Click);
            break;
            case 194:
            this.nudTimTimeru = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 195:
            this.astTimAction = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 196:
            this.expArea = ((System.Windows.Controls.Expander)(target));
            return;
            case 197:
            this.cbxAreActTyp = ((System.Windows.Controls.ComboBox)(target));
            this.cbxAreActTyp.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxAreActTyp_SelectionChanged);
            break;
            case 198:
            this.expSpline = ((System.Windows.Controls.Expander)(target));
            return;
            case 199:
            this.nudSplWidthv = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 200:
            this.btnSplAddPoint = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            this.btnSplAddPoint.Click += new System.Windows.RoutedEventHandler(this.BtnSplAddPoint_Click);
            break;
            case 201:
            this.btnSplDelPoint = ((System.Windows.Controls.Button)(target));
            this.btnSplDelPoint.Click += new System.Windows.RoutedEventHandler(this.BtnSplDelPoint_Click);
            break;
            case 202:
            this.expLight = ((System.Windows.Controls.Expander)(target));
            return;
            case 203:
            this.rowLigRad = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 204:
            this.rowLigICu = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 205:
            this.rowLigOCu = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 206:
            this.rowLigTar = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 207:
            this.cbxLigTypeli = ((System.Windows.Controls.ComboBox)(target));
            this.cbxLigTypeli.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxLigTypeli_SelectionChanged);
            break;
            case 208:
            this.nudLigMultip = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 209:
            this.nudLigRadius = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 210:
            this.nudLigICutof = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 211:
            this.nudLigOCutof = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 212:
            this.cpkLigColorV = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 213:
            this.cpkLigAmbien = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 214:
            this.cpkLigDiffus = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 215:
            this.cpkLigSpecul = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 216:
            this.vecLigAddVec = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 217:
            this.vecLigTarget = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 218:
            this.expAura = ((System.Windows.Controls.Expander)(target));
            return;
            case 219:
            this.chxAurUseDeC = ((System.Windows.Controls.CheckBox)(target));
            this.chxAurUseDeC.Click += new System.Windows.RoutedEventHandler(this.ChxAurUseDeC_Click);
            break;
            case 220:
            this.chxAurFolCam = ((System.Windows.Controls.CheckBox)(target));
            this.chxAurFolCam.Click += new System.Windows.RoutedEventHandler(this.ChxAurFolCam_Click);
            break;
            case 221:
            this.nudAurMaxZSt = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 222:
            this.nudAurRayRad = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 223:
            this.nudAurRayCNS = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 224:
            this.nudAurRayCMS = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 225:
            this.nudAurMinWit = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 226:
            this.nudAurMaxWit = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 227:
            this.nudAurMinHei = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 228:
            this.nudAurMaxHei = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 229:
            this.nudAurPlaDis = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 230:
            this.nudAurRayCou = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 231:
            this.nudAurPlaCou = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 232:
            this.cpkAurRayCol = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 233:
            this.cpkAurMasCol = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 234:
            this.astAurShader = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 235:
            this.astAurRayTex = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 236:
            this.astAurPartic = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 237:
            this.lstAurPla = ((System.Windows.Controls.ListBox)(target));
            this.lstAurPla.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.LstAurPla_SelectionChanged);
            break;
            case 238:
            this.gbxPlane = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 239:
            this.chxAurRotPla = ((System.Windows.Controls.CheckBox)(target));
            this.chxAurRotPla.Click += new System.Windows.RoutedEventHandler(this.ChxAurRotPla_Click);
            break;
            case 240:
            this.chxAurChaAlp = ((System.Windows.Controls.CheckBox)(target));
            this.chxAurChaAlp.Click += new System.Windows.RoutedEventHandler(this.ChxAurRotPla_Click);
            break;
            case 241:
            this.nudAurSizePl = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 242:
            this.nudAurMaxSiz = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 243:
            this.nudAurOpacit = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 244:
            this.nudAurMaxOpa = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 245:
            this.nudAurRotSpe = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 246:
            this.nudAurScaSpe = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 247:
            this.nudAurOpaSpe = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 248:
            this.cpkAurPlaCol = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 249:
            this.cbxAurPlaBle = ((System.Windows.Controls.ComboBox)(target));
            this.cbxAurPlaBle.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxAurPlaBle_SelectionChanged);
            break;
            case 250:
            this.astAurPlaTex = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 251:
            this.expSkyBox = ((System.Windows.Controls.Expander)(target));
            return;
            case 252:
            this.nudSkBSizesk = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 253:
            this.cpkSkBColors = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 254:
            this.astSkBShader = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 255:
            this.astSkBTextur = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 256:
            this.expSkyDome = ((System.Windows.Controls.Expander)(target));
            return;
            case 257:
            this.nudSkDRadius = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 258:
            this.nudSkDSpeedv = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 259:
            this.cpkSkDColors = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 260:
            this.astSkDShader = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 261:
            this.astSkDTextur = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 262:
            this.expLine = ((System.Windows.Controls.Expander)(target));
            return;
            case 263:
            this.nudLinThickn = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 264:
            this.cpkLinColorb = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 265:
            this.astLinTextur = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 266:
            this.vecLinPoint1 = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 267:
            this.vecLinPoint2 = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 268:
            this.expGroup = ((System.Windows.Controls.Expander)(target));
            return;
            case 269:
            this.alcGrpObject = ((ZalmeTor.Controls.AssetListCtrl)(target));
            return;
            case 270:
            this.btnGrpDelObj = ((System.Windows.Controls.Button)(target));
            this.btnGrpDelObj.Click += new System.Windows.RoutedEventHandler(this.BtnGrpDelObj_Click);
            break;
            case 271:
            this.astGrpSelObj = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 272:
            this.expMaterial = ((System.Windows.Controls.Expander)(target));
            return;
            case 273:
            this.stkMaterial = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 274:
            this.astMatCurMat = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 275:
            this.expPhysix = ((System.Windows.Controls.Expander)(target));
            this.expPhysix.Expanded += new System.Windows.RoutedEventHandler(this.ExpPhysix_Expanded);
            this.expPhysix.Collapsed += new System.Windows.RoutedEventHandler(this.ExpPhysix_Collapsed);
            break;
            case 276:
            this.cbxPhyColSha = ((System.Windows.Controls.ComboBox)(target));
            this.cbxPhyColSha.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxPhyColSha_SelectionChanged);
            break;
            case 277:
            this.nudPhyMassOb = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 278:
            this.nudPhyFricti = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 279:
            this.nudPhyRestit = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 280:
            this.nudPhyLinDam = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 281:
            this.nudPhyAngDam = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 282:
            this.nudPhyCcdThr = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 283:
            this.nudPhyRadiu1 = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 284:
            this.nudPhyRadiu2 = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 285:
            this.nudPhyHHeigh = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 286:
            this.nudPhyMargin = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 287:
            this.rowPA1 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 288:
            this.rowPA2 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 289:
            this.rowPA3 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 290:
            this.rowPA4 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 291:
            this.rowPA5 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 292:
            this.rowPA6 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 293:
            this.rowPA7 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 294:
            this.rowPA8 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 295:
            this.rowPA9 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 296:
            this.rowPA10 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 297:
            this.rowPA11 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 298:
            this.rowPA12 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 299:
            this.cbxPhyAttTyp = ((System.Windows.Controls.ComboBox)(target));
            this.cbxPhyAttTyp.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxPhyAttTyp_SelectionChanged);
            break;
            case 300:
            this.cbxPhyAttObj = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 301:
            this.chxPhyAttCCC = ((System.Windows.Controls.CheckBox)(target));
            this.chxPhyAttCCC.Click += new System.Windows.RoutedEventHandler(this.ChxPhyAttCCC_Click);
            break;
            case 302:
            this.chxPhyAttReA = ((System.Windows.Controls.CheckBox)(target));
            this.chxPhyAttReA.Click += new System.Windows.RoutedEventHandler(this.ChxPhyAttReA_Click);
            break;
            case 303:
            this.nudPhyAttSof = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 304:
            this.nudPhyAttFac = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 305:
            this.nudPhyAttRel = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 306:
            this.vecPhyAttAxA = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 307:
            this.vecPhyAttAxB = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 308:
            this.tbkAttPivotA = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 309:
            this.vecPhyAttPFA = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 310:
            this.tbkAttPivotB = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 311:
            this.vecPhyAttPFB = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 312:
            this.vecPhyAttLiN = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 313:
            this.vecPhyAttLiM = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 314:
            this.vecPhyAttAnN = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 315:
            this.vecPhyAttAnM = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 316:
            this.vecPhyLinear = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 317:
            this.vecPhyAngula = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 318:
            this.cbxPhyFaType = ((System.Windows.Controls.ComboBox)(target));
            this.cbxPhyFaType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxPhyFaType_SelectionChanged);
            break;
            case 319:
            this.expWater = ((System.Windows.Controls.Expander)(target));
            return;
            case 320:
            this.nudWatWidthv = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 321:
            this.nudWatLength = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 322:
            this.nudWatSpeed1 = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 323:
            this.nudWatSpeed2 = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 324:
            this.nudWatDegre1 = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 325:
            this.nudWatDegre2 = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 326:
            this.nudWatDistan = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 327:
            this.nudWatTScale = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 328:
            this.cpkWatColor1 = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 329:
            this.cpkWatColor2 = ((ZalmeTor.UserControls.ColorPicker)(target));
            return;
            case 330:
            this.astWatTextu1 = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 331:
            this.astWatTextu2 = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 332:
            this.astWatShader = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 333:
            this.expHuman = ((System.Windows.Controls.Expander)(target));
            return;
            case 334:
            this.rowHum1 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 335:
            this.cbxHumModeHu = ((System.Windows.Controls.ComboBox)(target));
            this.cbxHumModeHu.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxHumModeHu_SelectionChanged);
            break;
            case 336:
            this.cbxHumAnType = ((System.Windows.Controls.ComboBox)(target));
            this.cbxHumAnType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.CbxHumAnType_SelectionChanged);
            break;
            case 337:
            this.tbkHumMesh = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 338:
            this.astHumMindex = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 339:
            this.tbkHumCamera = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 340:
            this.astHumCindex = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 341:
            this.tbkHumBillboard = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 342:
            this.astHumBindex = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 343:
            this.grpHumBone = ((System.Windows.Controls.Expander)(target));
            return;
            case 344:
            this.lstHumBoneLs = ((System.Windows.Controls.ComboBox)(target));
            this.lstHumBoneLs.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.LstHumBoneLs_SelectionChanged);
            break;
            case 345:
            this.nudBonRadius = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 346:
            this.vecBonJoint1 = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 347:
            this.vecBonJoint2 = ((ZalmeTor.UserControls.VectorBox)(target));
            return;
            case 348:
            this.grpHumWalk = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 349:
            this.rowHSp0 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 350:
            this.rowHSp1 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 351:
            this.rowHSp2 = ((System.Windows.Controls.RowDefinition)(target));
            return;
            case 352:
            this.nudHumSpwalH = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 353:
            this.nudHumSpwalF = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 354:
            this.nudHumSpwalD = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 355:
            this.nudHumSpwalM = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 356:
            this.nudHumSpJump = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 357:
            this.grpHumIdle2D = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 358:
            this.cbxHumIdTe2D = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 359:
            this.nudHumFHId2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 360:
            this.nudHumFVId2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 361:
            this.nudHumFCId2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 362:
            this.grpHumWalk2D = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 363:
            this.cbxHumWaTe2D = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 364:
            this.nudHumFHWa2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 365:
            this.nudHumFVWa2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 366:
            this.nudHumFCWa2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 367:
            this.grpHumJump2D = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 368:
            this.cbxHumJuTe2D = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 369:
            this.nudHumFHJu2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 370:
            this.nudHumFVJu2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 371:
            this.nudHumFCJu2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 372:
            this.grpHumCrou2D = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 373:
            this.cbxHumCrTe2D = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 374:
            this.nudHumFHCr2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 375:
            this.nudHumFVCr2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 376:
            this.nudHumFCCr2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 377:
            this.grpHumDead2D = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 378:
            this.cbxHumDeTe2D = ((ZalmeTor.UserControls.AssetSelector)(target));
            return;
            case 379:
            this.nudHumFHDe2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 380:
            this.nudHumFVDe2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 381:
            this.nudHumFCDe2D = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 382:
            this.expPostProcess = ((System.Windows.Controls.Expander)(target));
            return;
            case 383:
            this.chxPPrUnboun = ((System.Windows.Controls.CheckBox)(target));
            this.chxPPrUnboun.Click += new System.Windows.RoutedEventHandler(this.ChxPPrUnboun_Click);
            break;
            case 384:
            this.chxPPrBlurEf = ((System.Windows.Controls.CheckBox)(target));
            this.chxPPrBlurEf.Click += new System.Windows.RoutedEventHandler(this.ChxPPrBlurEf_Click);
            break;
            case 385:
            this.nudPPrBRadiu = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 386:
            this.nudPPrBSizev = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            case 387:
            this.nudPPrBInten = ((ZalmeTor.UserControls.UpDownBox)(target));
            return;
            default:
            this._contentLoaded = true;
            break;
            }
        }
    }
}
