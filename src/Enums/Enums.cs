/*
 * Enumerations shared across the application for rules, profiles, notifications, logging, import
 * results and Windows versions.
 */
namespace WindowsFirewallControl.Enums
{
	public enum ImportResult
	{
		CompleteDone,
		PartialDone,
		Error,
		CommunicationError
	}

	public enum Location
	{
		All,
		Domain,
		Private,
		DomainPrivate,
		Public,
		DomainPublic,
		PrivatePublic
	}

	public enum NotificationBehavior
	{
		/// <summary>
		/// The values work as bits, with Allow 2, Block 4 and Disabled 8, and each combined member
		/// is their sum, so AllowBlockDisabled is 2+4+8 = 14; bit value 1 is unused.
		/// </summary>
		NotSet = 0,
		Allow = 2,
		Block = 4,
		AllowBlock = 6,
		Disabled = 8,
		AllowDisabled = 10,
		BlockDisabled = 12,
		AllowBlockDisabled = 14,
	}

	public enum NotificationLevel
	{
		Disabled,
		Low,
		Medium,
		High
	}

	public enum Profile
	{
		High,
		Medium,
		Low,
		Disabled,
		NotSet
	}

	public enum RuleAction
	{
		Allow,
		Block
	}

	public enum RuleDirection
	{
		Out,
		In,
		BothWays
	}

	public enum RuleEnabled
	{
		Yes,
		No
	}

	public enum SecureRulesMode
	{
		Delete,
		Disable
	}

	public enum SettingsScope
	{
		User,
		Global
	}

	public enum Log
	{
		All,
		Allowed,
		Blocked,
		None
	}

	public enum WindowsVersion
	{
		WindowsXp,
		WindowsVista,
		Windows7,
		Windows8,
		Windows10,
		WindowsUnsupported,
	}
}
