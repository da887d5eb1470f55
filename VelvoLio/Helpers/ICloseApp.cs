namespace VelvoLio.Helpers
{
    public interface ICloseApp
    {
        // method to close the App
        void closeApp();
    }
}
