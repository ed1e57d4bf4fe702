/*
 * Editor panel identifiers. None is pinned at -1, so Scene takes 0 and Scenario 7, and an unset
 * field of this type holds Scene rather than None.
 */
using System.Windows;
using System.Resources;

using ZalmeTor.Windows;
using ZalmeTor.Controls;

using ZalmeTor.Source;
using ZalmeTor.Model;
using System.Windows.Controls;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Windows.Media.Media3D;
using System.Management;

namespace ZalmeTor.Source
{
    public enum EditorPanel
    {
        None = -1,
        Scene,
        Resources,
        AssetList,
        Properties,
        CodeEditor,
        ActionEditor,
        AnimatorTypeCtrl,
       Scenario
    }

}
