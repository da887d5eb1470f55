namespace VelvoLio.Helpers
{
    public interface IMessageAlert
    {
        // methods to show a message to the user
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
