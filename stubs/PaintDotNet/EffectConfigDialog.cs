// Stand-in for the Paint.NET host's API (see README): the base of the effects' own dialogs and its token life cycle.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Life cycle: the constructor calls InitialInitToken; the host sets Effect, EffectSourceSurface and
    /// EffectToken; on load InitDialogFromToken with a copy of the token, then FinishTokenUpdate; the host reads
    /// EffectToken after OK.
    /// </summary>
    public class EffectConfigDialog : Form
    {
        protected EffectConfigToken theEffectToken;
        private bool loaded;

        public EffectConfigDialog()
        {
            InitialInitToken();
        }

        public Effect Effect { get; set; }
        public Surface EffectSourceSurface { get; set; }
        public Rectangle EffectSourceRectangle { get; internal set; }
        public bool EnableInstanceOpacity { get; set; }

        public EffectConfigToken EffectToken
        {
            get => theEffectToken;
            set
            {
                theEffectToken = value;
                if (loaded)
                    InitDialogFromToken((EffectConfigToken)value?.Clone());
            }
        }

        /// <summary>Raised after each FinishTokenUpdate: the host's preview follows the dialog.</summary>
        internal event EventHandler EffectTokenChanged;

        protected virtual void InitialInitToken() { }

        protected virtual void InitTokenFromDialog() { }

        protected virtual void InitDialogFromToken(EffectConfigToken effectToken) { }

        protected void FinishTokenUpdate()
        {
            InitTokenFromDialog();
            EffectTokenChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            loaded = true;
            // the controls load from a copy: a control's handler may write into the token before the others are loaded
            if (theEffectToken != null)
                InitDialogFromToken((EffectConfigToken)theEffectToken.Clone());
            FinishTokenUpdate();
        }

        /// <summary>
        /// For a dialog the host does not show: what the dialog does on load, so the token holds only what the
        /// dialog can.
        /// </summary>
        internal void LoadWithoutShowing() => OnLoad(EventArgs.Empty);
    }
}
