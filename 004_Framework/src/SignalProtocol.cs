namespace Framework
{
    public enum SignalProtocol
    {
        SIP,
	    H323,
	    UNDEFINED		//indicates no protocol specified
    };
}
