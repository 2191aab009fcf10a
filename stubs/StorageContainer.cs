// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage.StorageContainer, which MonoGame lacks.
// It holds the one member the game calls: TitleLocation, the folder the game runs from.
namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        public static string TitleLocation
        {
            get { return System.AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }
    }
}
