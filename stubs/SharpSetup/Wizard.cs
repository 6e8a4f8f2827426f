// Stand-in for SharpSetup's wizard window: shows one step at a time, raises the steps' MoveNext,
// MoveBack and Entering events from Back and Next, and keeps the wizard variables.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SharpSetup.UI.Forms.Modern;

namespace SharpSetup.UI.Forms
{
    public class Wizard : Form
    {
        private readonly List<ModernActionStep> steps = new List<ModernActionStep>();
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>();
        private readonly Panel stepPanel = new Panel { Dock = DockStyle.Fill };
        private readonly Button backButton = new Button { Text = "< Back", Size = new Size(90, 25) };
        private readonly Button nextButton = new Button { Text = "Next >", Size = new Size(90, 25) };
        private int current = -1;

        public Wizard()
        {
            Text = "Setup";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            var buttonBar = new Panel { Dock = DockStyle.Bottom, Height = 45 };
            backButton.Location = new Point(300, 10);
            nextButton.Location = new Point(400, 10);
            buttonBar.Controls.Add(backButton);
            buttonBar.Controls.Add(nextButton);
            backButton.Click += (sender, e) => BackStep();
            nextButton.Click += (sender, e) => NextStep();
            Controls.Add(stepPanel);
            Controls.Add(buttonBar);
        }

        public ModernActionStep CurrentStep
        {
            get { return current < 0 ? null : steps[current]; }
        }

        public void AddStep(ModernActionStep step)
        {
            step.Wizard = this;
            step.Dock = DockStyle.Fill;
            steps.Add(step);
            ClientSize = new Size(System.Math.Max(ClientSize.Width, step.Width), System.Math.Max(ClientSize.Height, step.Height + 45));
        }

        /// <summary>
        /// Enters the first step.
        /// </summary>
        public void Start()
        {
            Enter(0);
        }

        /// <summary>
        /// Raises MoveNext on the current step and, unless a handler stops it, enters the next step;
        /// after the last step the wizard closes.
        /// </summary>
        public void NextStep()
        {
            if (!steps[current].RaiseMoveNext())
            {
                return;
            }
            if (current == steps.Count - 1)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            Enter(current + 1);
        }

        /// <summary>
        /// Raises MoveBack on the current step and, unless a handler stops it or this is the first
        /// step, enters the previous one.
        /// </summary>
        public void BackStep()
        {
            if (!steps[current].RaiseMoveBack() || current == 0)
            {
                return;
            }
            Enter(current - 1);
        }

        public void SetVariable<T>(string name, T value)
        {
            variables[name] = value;
        }

        /// <summary>
        /// A variable that was never set reads as the type's default.
        /// </summary>
        public T GetVariable<T>(string name)
        {
            object value;
            return variables.TryGetValue(name, out value) ? (T)value : default(T);
        }

        private void Enter(int index)
        {
            current = index;
            stepPanel.Controls.Clear();
            stepPanel.Controls.Add(steps[index]);
            backButton.Enabled = index > 0;
            nextButton.Text = index == steps.Count - 1 ? "Finish" : "Next >";
            // Entering may move on again; the step it leaves shown is the one it ends on.
            steps[index].RaiseEntering();
        }
    }
}
