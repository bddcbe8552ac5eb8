using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the server stand-in (stubs/Server, node on a free local port) for the tests of this class,
/// points the backend client at it, and stops it at the end.
/// </summary>
public sealed class ServerStandIn : IDisposable
{
	readonly Process node;
	readonly string oldUrl = Environment.GetEnvironmentVariable(ServerRequest.URL_SETTING);

	public ServerStandIn()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "stubs", "Server", "server.js")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		var start = new ProcessStartInfo("node", "server.js") { WorkingDirectory = Path.Combine(dir, "stubs", "Server"), RedirectStandardOutput = true };
		start.Environment["PORT"] = port.ToString();
		node = Process.Start(start);
		var listening = new ManualResetEventSlim();
		node.OutputDataReceived += (sender, e) => listening.Set();
		node.BeginOutputReadLine();
		listening.Wait(TimeSpan.FromSeconds(20));
		Environment.SetEnvironmentVariable(ServerRequest.URL_SETTING, "http://127.0.0.1:" + port);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable(ServerRequest.URL_SETTING, oldUrl);
		node.Kill();
		node.WaitForExit();
	}
}

/// <summary>
/// Online jobs against the server stand-in: accounts (J38).
/// </summary>
public class ServerTests : IClassFixture<ServerStandIn>
{
	/// <summary>
	/// Frames run while the answers arrive on other threads, for at most 10 s.
	/// </summary>
	static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 200 && !done(); i++)
		{
			EngineHost.RunSeconds(0.1f);
			Thread.Sleep(50);
		}
		Assert.True(done());
	}

	/// <summary>
	/// A first launch that has registered the device with the server.
	/// </summary>
	static AccountModel NewDevice()
	{
		TestScene.BuildPlayScene();
		AccountModel account = TestScene.Model<AccountModel>();
		RunUntil(() => account.playerID != string.Empty);
		return account;
	}

	/// <summary>
	/// The login panel in that mode, filled in as the player types, then Submit.
	/// </summary>
	static LoginPanelScript Submit(LoginPanelMode mode, string name, string password)
	{
		LoginPanelScript panel = TestScene.Model<PanelModel>().CreateLoginPanel(mode);
		EngineHost.Step();
		panel.LoginNameText.Text = name;
		panel.PasswordText.Text = password;
		panel.PasswordConfirmText.Text = password;
		EngineHost.Press(panel.yesButton.gameObject);
		return panel;
	}

	static string[] Alerts()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(AlertPanelScript)).Cast<AlertPanelScript>()
			.Where(p => !(p is LoginPanelScript)).Select(p => p.description.text).ToArray();
	}

	static string NewName()
	{
		return "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
	}

	// J38: an account is created from the login panel, then logged in again with its password.
	[Fact]
	public void AccountIsCreatedThenLoggedIn()
	{
		AccountModel account = NewDevice();
		string name = NewName();
		Submit(LoginPanelMode.CreateAccount, name, "secret1");
		RunUntil(() => account.loginName == name);
		string firstToken = account.authToken;
		Assert.NotEmpty(firstToken);

		Submit(LoginPanelMode.Login, name, "secret1");
		RunUntil(() => account.authToken != firstToken);
		Assert.NotEmpty(account.authToken);
		Assert.Empty(Alerts());
	}

	// J38: a second device's account with a taken name is refused and the panel stays for another name.
	[Fact]
	public void TakenNameIsRefused()
	{
		AccountModel first = NewDevice();
		string name = NewName();
		Submit(LoginPanelMode.CreateAccount, name, "secret1");
		RunUntil(() => first.loginName == name);

		AccountModel second = NewDevice();
		LoginPanelScript panel = Submit(LoginPanelMode.CreateAccount, name, "other22");
		RunUntil(() => Alerts().Length > 0);
		Assert.Equal(new[] { "LOGIN_EXISTS" }, Alerts());
		Assert.Equal(string.Empty, second.loginName);
		Assert.True(panel != null);
	}

	// J38: a wrong password is refused, the password is cleared and the device keeps its token.
	[Fact]
	public void WrongPasswordIsRefused()
	{
		AccountModel account = NewDevice();
		string name = NewName();
		Submit(LoginPanelMode.CreateAccount, name, "secret1");
		RunUntil(() => account.loginName == name);
		string token = account.authToken;

		LoginPanelScript panel = Submit(LoginPanelMode.Login, name, "wrong99");
		RunUntil(() => Alerts().Length > 0);
		Assert.Equal(new[] { "INVALID_PASSWORD" }, Alerts());
		Assert.Equal(string.Empty, panel.PasswordText.Text);
		Assert.Equal(token, account.authToken);
	}
}
