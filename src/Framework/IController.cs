namespace Framework
{
    /// <summary>
    /// A screen controller run by GameSystem. Load and Unload build and destroy its screen; Enable and
    /// Disable may run several times in between.
    /// </summary>
    public interface IController
    {
        void Load();
        void Unload();
        void Enable();
        void Disable();
    }
}
