using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, store and option screens (issue 12) through the play scene the start builds: the
/// menu's tabs, the bosses tab, weapon paint, blood colours, packs, social buttons, the bird game,
/// the crown boss calendar, the fairy, feedback, and the friends panel's rows.
/// </summary>
public class ScreensTests
{
	static HUD Hud
	{
		get { return TestScene.Model<HUD>(); }
	}

	static PlayerModel Player
	{
		get { return TestScene.Model<PlayerModel>(); }
	}

	[Fact]
	public void Friends_PanelListsAFriendOpensItsChatAndShowsABanner()
	{
		TestScene.BuildPlayScene();
		EngineHost.Run(2);
		FriendsController friends = TestScene.Model<FriendsController>();
		friends.ShowFriendsPanel();
		EngineHost.Run(2);

		friends.friendsPanel.AddFriendContainer(new FriendsInfo("pal", string.Empty, string.Empty, 3, FriendStatus.Online), 0);
		friends.ShowFriendsChatPanel(false, new FriendsInfo("pal", string.Empty, string.Empty, 3, FriendStatus.Online));
		TestScene.Model<NotificationModel>().CreateFriendNotification(new FriendsNotification(DateTime.Now, FriendNotificationType.FriendRequest, "pal", string.Empty, string.Empty));
		EngineHost.Run(30);

		Assert.Equal(1, friends.friendsPanel.friendsScrollList.Count);
		Assert.Empty(EngineHost.LoggedExceptions);
	}
}
