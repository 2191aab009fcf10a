using System.Collections.Generic;
using Dortatra.Assets;
using Dortatra.Engine;

namespace Dortatra.Menu
{
    /// <summary>
    /// Keeps the dialogs by name and switches between them: the open dialog closes, and once it is
    /// Closed the requested one opens. Only dialogs that are not Closed are updated and drawn.
    /// </summary>
    public class DialogMngr
    {
        public TextWindow TextWindow;

        Dictionary<string, DialogBase> dialogs = new Dictionary<string, DialogBase>();
        DialogBase current;
        string nextMenu;

        public DialogMngr(Collection assets)
        {
            TextWindow = new TextWindow(assets);
        }

        public void AddDialog(DialogBase dialog)
        {
            dialogs.Add(dialog.Name, dialog);
        }

        /// <summary>
        /// The direction is accepted for the callers' sake and changes nothing.
        /// </summary>
        public void OpenMenu(string name, bool isForwards)
        {
            nextMenu = name;
            if (current != null && current.State == DialogBase.States.Open)
            {
                current.Close();
            }
        }

        public void Update(UpdateData update)
        {
            if (nextMenu != null && (current == null || current.State == DialogBase.States.Closed))
            {
                current = dialogs[nextMenu];
                nextMenu = null;
                current.Open();
            }

            if (current != null && current.State != DialogBase.States.Closed)
            {
                current.Update(update);
            }
        }

        public void Render(GfxData gfx)
        {
            if (current != null && current.State != DialogBase.States.Closed)
            {
                current.Render(gfx);
            }
        }
    }
}
