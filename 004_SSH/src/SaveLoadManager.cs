/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace SSH
{
    class SaveLoadManager
    {
        public SaveLoadManager()
        {
        }
    }
}
