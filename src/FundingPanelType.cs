/// <summary>
/// What a funding panel pays for, in the case order of CoinFundingPanel.
/// </summary>
public enum FundingPanelType
{
	Weapon,
	Customization,
	Heart,
	Paint,
	Upgrade
}
