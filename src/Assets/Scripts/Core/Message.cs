/// <summary>
/// What Messenger.Publish hands each handler: a sender and a message string.
/// </summary>
public class Message
{
    public object sender;
    public string message;

    public Message(object sender, string message)
    {
        this.sender = sender;
        this.message = message;
    }
}
