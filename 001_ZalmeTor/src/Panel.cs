/*
 * Records a panel's name with an optional WPF tab and floating window; a new Panel has an empty
 * name and neither of these.
 */
using ZalmeTor.Windows;
using System;

namespace ZalmeTor
{
    public class Panel
    {
        public String name;
        public System.Windows.Controls.TabItem tab;
        public FloatingWin win;

    #region Constructors

        public Panel()
        {
            this.name = "";
            this.tab = null;
            this.win = null;

        }


    #endregion Constructors


    #region Public Initializers

        /// <summary>
        /// Every field is overwritten, so passing only a name clears any earlier tab or window.
        /// </summary>
        public void SetProperty(String n, System.Windows.Controls.TabItem t = null, FloatingWin w = null)
        {

            this.name = n;
            this.tab = t;
            this.win = w;

        }

    #endregion Public Initializers

    } // class Panel


} // namespace ZalmeTor
