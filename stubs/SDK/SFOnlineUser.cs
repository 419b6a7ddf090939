// Stand-in for SFOnlineUser (YiJie channel SDK's Unity helper): the user a channel login reports; written from src's callers.
public class SFOnlineUser
{
    private readonly long id;
    private readonly string channelId;
    private readonly string channelUserId;
    private readonly string userName;
    private readonly string token;
    private readonly string productCode;

    public SFOnlineUser(long id, string channelId, string channelUserId, string userName, string token, string productCode)
    {
        this.id = id;
        this.channelId = channelId;
        this.channelUserId = channelUserId;
        this.userName = userName;
        this.token = token;
        this.productCode = productCode;
    }

    public string getChannelId()
    {
        return channelId;
    }

    public string getChannelUserId()
    {
        return channelUserId;
    }

    public string getToken()
    {
        return token;
    }

    public string getProductCode()
    {
        return productCode;
    }
}
