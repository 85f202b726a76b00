/*
 * Profile values are bit flags that combine by OR; rule types are plain directions.
 */
namespace WindowsFirewallControl.Proxy
{
    public enum ProfileType
    {
        /// <summary>
        /// All sets every non-sign bit, so it contains each profile flag.
        /// </summary>
        All = 0x7fffffff,
        Domain = 1,
        Private = 2,
        DomainPrivate = Domain | Private,
        Public = 4,
        DomainPublic = Domain | Public,
        PrivatePublic = Private | Public,
    }

    public enum RuleType
    {
        Outbound,
        Inbound,
        BothWays,
        NotSet,
    }
}
