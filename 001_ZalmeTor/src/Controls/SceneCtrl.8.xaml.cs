namespace ZalmeTor.Controls
{
    public partial class SceneCtrl
    {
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
