/*
 * Base menu control: a named item in a dialog with a five-state open and close cycle, a selection
 * flag and four directional links to other controls by name. Update first runs the handler for the
 * current state, then the shared navigation input. Open and Close only start a transition; the
 * default handlers finish it on the next Update, and subclasses override them for per-state
 * behaviour. ParentDialog must be set, as DialogBase.AddControl does, before a selected control
 * receives directional input.
 */
using Dortatra.Engine;
using Dortatra.Assets;
using System.Diagnostics;

namespace Dortatra.Menu
{
    public class ControlBase
    {
        #region Attributes

        public States State;
        public DialogBase ParentDialog;
        public string Name;
        public bool IsSelected;
        /// <summary>
        /// Indices are 0 left, 1 right, 2 up, 3 down, each holding the name of a control in the
        /// same dialog.
        /// </summary>
        public string[] Links = new string[4];
        protected Collection assets;
        protected bool hasPointer;

        #endregion

        #region Methods

        public ControlBase(Collection assets, string name)
        {
            this.assets = assets;
            IsSelected = false;
            Name = name;
            State = States.Closed;
            hasPointer = false;

            // Links default to this, so will ignore any input
            for (int i = 0; i < Links.Length; ++i)
            {
                // A link equal to Name is skipped in UpdateUserInput, so any direction the dialog
                // never links does nothing.
                Links[i] = name;
            }
        }

        public virtual void Open()
        {
            // Opening is only valid from Closed; the assertion checks this in debug builds only.
            System.Diagnostics.Debug.Assert(State == States.Closed);
            State = States.Opening;
        }

        public virtual void Close()
        {
            // Only a fully open control may start closing.
            System.Diagnostics.Debug.Assert(State == States.OpenActive || State == States.OpenInactive);
            State = States.Closing;
        }

        public virtual void SetHasDialogPointer(bool hasPointer)
        {
            // Only stored here; derived controls read hasPointer, for example ControlCog spins its
            // cog while it is set.
            this.hasPointer = hasPointer;
        }

        public virtual void Update(UpdateData update, bool isInputable)
        {
            switch (State)
            {
                case States.Opening:
                    UpdateOpening(update, isInputable);
                    break;
                case States.OpenActive:
                    UpdateOpenActive(update, isInputable);
                    break;
                case States.OpenInactive:
                    UpdateOpenInactive(update, isInputable);
                    break;
                case States.Closing:
                    UpdateClosing(update, isInputable);
                    break;
                case States.Closed:
                    UpdateClosed(update, isInputable);
                    break;
            }

            // Navigation runs after the state handler on every Update, in any state; the checks
            // inside decide whether it acts.
            UpdateUserInput(update, isInputable);
        }

        public virtual void UpdateHidden(UpdateData update, bool isInputable)
        {

        }

        /// <summary>
        /// Move through control states
        /// </summary>
        public virtual void UpdateOpening(UpdateData update, bool isInputable)
        {
            // The default opening finishes in one Update; DialogBase.Update stays Opening until
            // every control reports OpenActive.
            State = States.OpenActive;
        }

        /// <summary>
        /// Process user input
        /// </summary>
        public virtual void UpdateOpenActive(UpdateData update, bool isInputable)
        {

        }

        public virtual void UpdateOpenInactive(UpdateData update, bool isInputable)
        {

        }

        /// <summary>
        /// Move through control states
        /// </summary>        
        public virtual void UpdateClosing(UpdateData update, bool isInputable)
        {
            // Closing likewise completes in one Update, which lets the parent dialog reach Closed.
            State = States.Closed;
        }

        public virtual void UpdateClosed(UpdateData update, bool isInputable)
        {

        }

        /// <summary>
        /// Handle input that's relevant to all controls.
        /// </summary>
        public virtual void UpdateUserInput(UpdateData update, bool isInputable)
        {
            if (!isInputable)
            {
                // We can't use our inputs, so exit
                return;
            }
            if (!IsSelected)
            {
                // We're not selected, so exit
                return;
            }

            // Search for a new control to select
            string nextControl = null;
            // Only one direction is used per Update, checked in the order left, right, up, down,
            // so pressing left and up together follows the left link.
            if (update.Input.Main.IsPressed(InputPad.Inputs.Left))
            {
                nextControl = Links[0];
            }
            else if (update.Input.Main.IsPressed(InputPad.Inputs.Right))
            {
                nextControl = Links[1];
            }
            else if (update.Input.Main.IsPressed(InputPad.Inputs.Up))
            {
                nextControl = Links[2];
            }
            else if (update.Input.Main.IsPressed(InputPad.Inputs.Down))
            {
                nextControl = Links[3];
            }

            // Select the new control
            if (nextControl != null && nextControl != Name)
            {
                // SetSelected only queues the change; IsSelected on both controls flips at the
                // start of the dialog's next Update, so this control stays selected for the rest
                // of this frame.
                ParentDialog.SetSelected(nextControl);
            }
        }

        public virtual void Render(GfxData gfx)
        {

        }

        #endregion

        #region Inner classes and enums

        public enum States
        {
            Opening,
            OpenInactive,
            OpenActive,
            Closing,
            Closed,
        }

        #endregion
    }
}
