using System.Collections;
using Dortatra.Engine;
using System.Diagnostics;

namespace Dortatra.Menu
{
    /// <summary>
    /// A menu screen that owns named controls, tracks which one is selected, and steps through
    /// Opening, Open, Closing and Closed as its controls finish their own transitions.
    /// </summary>
    public class DialogBase
    {
        #region Attributes

        public States State;
        public string Name;
        public DialogMngr DialogMngr;
        /// <summary>
        /// Keyed by control name; a Hashtable lookup of an unknown name yields null, so Control()
        /// returns null rather than throwing.
        /// </summary>
        private Hashtable controls = new Hashtable();
        /// <summary>
        /// Selection changes are deferred: SetSelected only records nextSelectedControl, and the
        /// swap happens at the start of the next Update.
        /// </summary>
        string currentSelectedControl;
        string nextSelectedControl;

        protected DialogPointer dialogPointer;

        #endregion

        #region Methods

        public ControlBase Control(string name)
        {
            // Returns null for a name that was never added; callers that dereference the result
            // will then throw.
            return (ControlBase)controls[name];
        }

        public DialogBase(DialogMngr dialogMngr, string name, DialogPointer dialogPointer)
        {
            this.Name = name;
            this.DialogMngr = dialogMngr;
            // Registers itself with the manager during construction, before any controls have been
            // added.
            this.DialogMngr.AddDialog(this);
            this.dialogPointer = dialogPointer;

            State = States.Closed;
        }

        public virtual void AddControl(ControlBase control)
        {
            // Control names must be unique within a dialog, and a control can belong to only one
            // dialog.
            System.Diagnostics.Debug.Assert(controls[control.Name] == null);
            controls[control.Name] = control;
            System.Diagnostics.Debug.Assert(control.ParentDialog == null);
            control.ParentDialog = this;
        }

        /// <summary>
        /// Link a horizontal line of controls together. 
        /// The array  'names'  contains names of all controls that will be linked.
        /// Each control will have it's left and right links set to those adjacent to it
        /// in the array
        /// </summary>
        /// <param name="names"></param>
        public virtual void LinkH(string[] names)
        {
            for (int i = 0; i < names.Length - 1; ++i)
            {
                // Link slots are 0 left, 1 right, 2 up, 3 down, matching the order read in
                // ControlBase.UpdateUserInput.
                Control(names[i]).Links[1] = names[i + 1];
                Control(names[i + 1]).Links[0] = names[i];
            }
        }

        /// <summary>
        /// Link a row of controls beneath a big control. 
        /// The big control's down link is set to the first control in 'names',
        /// and each control in 'names' has its up link set to the big control.
        /// </summary>
        /// <param name="bigName"> Name of big control in top right slot</param>
        /// <param name="names"></param>
        public virtual void LinkV(string bigName, string[] names)
        {
            // Only the first control in the row gets a way back down from the big control; all of
            // them link up to it. An empty array throws here.
            Control(bigName).Links[3] = names[0];
            for (int i = 0; i < names.Length; ++i)
            {
                Control(names[i]).Links[2] = bigName;
            }
        }

        /// <summary>
        /// Link a vertical line of controls together. 
        /// The array  'names'  contains names of all controls that will be linked.
        /// Each control will have it's up and down links set to those adjacent to it
        /// in the array
        /// </summary>
        /// <param name="names"></param>
        public virtual void LinkV(string[] names)
        {
            // With fewer than two names the loop does nothing, so each control keeps its default
            // self links.
            for (int i = 0; i < names.Length - 1; ++i)
            {
                Control(names[i]).Links[3] = names[i + 1];
                Control(names[i + 1]).Links[2] = names[i];
            }
        }

        public virtual void Open()
        {
            // Check that we have selected some control
            bool selectCheck = false;
            foreach (ControlBase c in controls.Values)
            {
                if (c.IsSelected)
                {
                    selectCheck = true;
                }
            }
            if (!selectCheck)
            {
                // A dialog must open with something selected, either already or pending through
                // SetSelected.
                System.Diagnostics.Debug.Assert(nextSelectedControl != null);
            }

            // Open all controls
            System.Diagnostics.Debug.Assert(State == States.Closed);
            State = States.Opening;
            foreach (ControlBase c in controls.Values)
            {
                c.Open();
            }
        }

        public virtual void Close()
        {
            System.Diagnostics.Debug.Assert(State == States.Open);
            State = States.Closing;
            foreach (ControlBase c in controls.Values)
            {
                c.Close();
            }
        }

        public virtual void SetSelected(string name)
        {
            // Only one pending selection per frame; a second SetSelected before Update has
            // processed the first trips this assert.
            System.Diagnostics.Debug.Assert(this.nextSelectedControl == null);

            // Move the pointer
            if (dialogPointer != null)
            {
                // Leave the old control
                if (currentSelectedControl != null)
                {
                    // The pointer only leaves a control once one has actually been selected, so
                    // the first selection just points.
                    dialogPointer.LeaveControl();
                }

                // Move to the new control
                dialogPointer.PointTo(this.Control(name));
            }

            // Select the next control
            nextSelectedControl = name;
        }

        public virtual void Update(UpdateData update)
        {
            // Applied before controls update, so the newly selected control sees IsSelected this
            // frame, while the old one is cleared first.
            ProcessSelectionChange();

            // Update all controls
            foreach (ControlBase c in controls.Values)
            {
                // Controls only read input while the dialog is fully Open, not during the Opening
                // or Closing transitions.
                c.Update(update, State == States.Open);
            }

            // Update dialog pointer
            if (dialogPointer != null)
            {
                dialogPointer.Update(update);
            }

            // Change states
            switch (State)
            {
                case States.Closed:
                    break;
                case States.Open:
                    break;
                case States.Opening:
                    // Assume open, then fall back to Opening if any control has not reached
                    // OpenActive yet; an empty dialog opens immediately.
                    State = States.Open;
                    foreach (ControlBase c in controls.Values)
                    {
                        // A control sitting in OpenInactive keeps the dialog in Opening
                        // indefinitely.
                        if (c.State != ControlBase.States.OpenActive)
                        {
                            State = States.Opening;
                        }
                    }
                    break;
                case States.Closing:
                    // Same pattern as Opening: the dialog is Closed only once every control
                    // reports Closed.
                    State = States.Closed;
                    foreach (ControlBase c in controls.Values)
                    {
                        if (c.State != ControlBase.States.Closed)
                        {
                            State = States.Closing;
                        }
                    }
                    break;
            }
        }

        public virtual void Render(GfxData gfx)
        {
            if (dialogPointer != null)
            {
                // The pointer is drawn before the controls, so controls appear on top of it.
                dialogPointer.Render(gfx);
            }

            // Render all controls
            foreach (ControlBase c in controls.Values)
            {
                c.Render(gfx);
            }
        }

        private void ProcessSelectionChange()
        {
            if (nextSelectedControl != null)
            {
                if (currentSelectedControl != null)
                {
                    Control(currentSelectedControl).IsSelected = false;
                }
                // The previously selected control is cleared first so that at most one control is
                // selected at a time.
                Control(nextSelectedControl).IsSelected = true;
                currentSelectedControl = nextSelectedControl;
                nextSelectedControl = null;
            }
            
        }

        #endregion

        #region Inner classes and enums

        public enum States
        {
            Opening,
            Open,
            Closing,
            Closed,
        };

        #endregion
    }
}
