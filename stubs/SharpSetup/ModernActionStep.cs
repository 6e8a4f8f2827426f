// Stand-in for SharpSetup's wizard step base: a UserControl that the wizard window shows and whose
// MoveNext, MoveBack and Entering events it raises.
using System;
using System.Windows.Forms;
using SharpSetup.Base;

namespace SharpSetup.UI.Forms.Modern
{
    public class ModernActionStep : UserControl
    {
        public event EventHandler<ChangeStepEventArgs> MoveNext;

        public event EventHandler<ChangeStepEventArgs> MoveBack;

        public event EventHandler<ChangeStepEventArgs> Entering;

        public Wizard Wizard { get; internal set; }

        internal bool RaiseMoveNext()
        {
            return Raise(MoveNext);
        }

        internal bool RaiseMoveBack()
        {
            return Raise(MoveBack);
        }

        internal void RaiseEntering()
        {
            Raise(Entering);
        }

        private bool Raise(EventHandler<ChangeStepEventArgs> handler)
        {
            var args = new ChangeStepEventArgs();
            if (handler != null)
            {
                handler(this, args);
            }
            return args.Continue;
        }
    }
}
