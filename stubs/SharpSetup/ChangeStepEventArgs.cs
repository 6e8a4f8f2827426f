// Stand-in for SharpSetup's step-change event data: a handler sets Continue to false to keep the
// wizard on the current step.
using System;

namespace SharpSetup.Base
{
    public class ChangeStepEventArgs : EventArgs
    {
        public bool Continue { get; set; } = true;
    }
}
