/*
 * Tests Form1 end to end. Each test gets its own temporary folder as the current folder, holding
 * an install folder of files written with short fixed texts, so their checksums are fixed, plus
 * one real zip archive. Check writes the test's definitions to d3check.xml before the form is
 * built, then scans the install folder and picks a release. Get reads private fields by name and
 * Call runs private methods by name, so these tests depend on Form1's private member names.
 * Dispose leaves the temporary tree before deleting it.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace d3check.Tests
{
	/// <summary>
	/// Drives the real Form1, one test for each thing it offers, in a new current folder that holds
	/// the test's own definitions file (d3check.xml) and an install folder of files of fixed content.
	/// </summary>
	public class Form1Tests : IDisposable
	{
		/// <summary>
		/// The report tests rely on these entries. "new" names "old" as its base, so pak0 is also
		/// checked for it. Entries with a checksum and no path identify content found under another
		/// name: one carries an api and one is flagged as a map.
		/// </summary>
		private const string definitions = @"<doom3>
	<version>1</version>
	<package><id>old</id><description>Old release</description><api>1</api><spmp>3</spmp>
		<contents><id>pak0</id></contents></package>
	<package><id>new</id><description>New release</description><api>2</api><spmp>3</spmp><base>old</base>
		<contents><id>pak1</id><id>pak2</id><id>pak3</id><id>pak4</id><id>exe</id><id>ded</id></contents>
		<conflicts>^base\\pak</conflicts><catch>^base\\[^\\]+\.pk4$</catch></package>
	<package><id>sp</id><description>Single player release</description><api>2</api><spmp>1</spmp></package>
	<files>
		<file><id>pak0</id><path>base\pak000.pk4</path><checksum>5d3f38fb0d22743fdc978df2dc0cb885</checksum><description>Old data</description></file>
		<file><id>pak1</id><path>base\pak001.pk4</path><checksum>305107d9f20bc23a439537616bfe0e18</checksum><description>New data</description></file>
		<file><id>pak2</id><path>base\pak002.pk4</path><checksum>5349b5d7a8e465dc332b3a571630e695</checksum><description>New code</description></file>
		<file><id>pak3</id><path>base\pak003.pk4</path><checksum>31fb5721ace852263d1c0a43b7e9b0ac</checksum><description>New maps</description></file>
		<file><id>pak4</id><path>base\pak004.pk4</path><checksum>1863b7b436db82677d9ed40a86da002b</checksum><description>New sounds</description></file>
		<file><id>exe</id><path>Doom3.exe</path><description>Client program</description><client /></file>
		<file><id>ded</id><path>doomded.x86</path><description>Server program</description><server /></file>
		<file><path>DoomConfig.cfg</path><description>Settings</description></file>
		<file><checksum>ad1588d76517dd34c49c3f901bce7fcf</checksum><description>Old sounds</description></file>
		<file><checksum>bf50ccff88ac9b2562bee63cf804278c</checksum><description>Old game code</description><api>1</api></file>
		<file><checksum>1d78dc8ed51214e518b5114fe24490ae</checksum><description>Arena</description><map /></file>
	</files>
	<wildcards><match><path>\.jpg$</path><description>A screenshot</description></match></wildcards>
</doom3>";

		/// <summary>
		/// The temporary root, which is also the current folder for the test's lifetime.
		/// </summary>
		private string folder;
		/// <summary>
		/// The install folder inside the root that the form is pointed at; tree node keys and
		/// report paths are built from it.
		/// </summary>
		private string install;

		public Form1Tests()
		{
			// A random name keeps tests from sharing or reusing files.
			folder = Path.Combine(Path.GetTempPath(), "d3check-" + Path.GetRandomFileName());
			install = Path.Combine(folder, "Doom 3");
			Directory.CreateDirectory(Path.Combine(install, "base"));
			Directory.CreateDirectory(Path.Combine(install, "d3xp"));
			// The form looks for d3check.xml here, so this is what lets Check's file override the
			// built-in definitions.
			Environment.CurrentDirectory = folder;

			// base\pak001 has the content of another version, base\pak002 of none, base\pak003
			// and doomded.x86 are missing and pak004's right copy lies in d3xp
			string[] files = { @"base\pak000.pk4", "pak0", @"base\pak001.pk4", "sounds", @"base\pak002.pk4", "other",
				@"d3xp\pak004.pk4", "pak4", @"base\pak005.pk4", "sounds", @"base\pak006.pk4", "oldcode",
				@"base\map.pk4", "map", @"base\zzz.pk4", "junk", "Doom3.exe", "exe",
				@"base\DoomConfig.cfg", "cfg", @"base\shot.jpg", "jpg" };
			// The table holds pairs, so the index steps by two: files[i] is the path and files[i +
			// 1] is its content.
			for (int i = 0; i < files.Length; i += 2)
				File.WriteAllText(InstallPath(files[i]), files[i + 1]);

			// This is the only real zip. Its .dll entry makes LocalFile set gamecode. The other
			// .pk4 files are plain text, fail to open as archives and are treated as holding no
			// game code, which is why zzz.pk4 gets no *** mark.
			using (ZipArchive zip = ZipFile.Open(InstallPath(@"base\mod.pk4"), ZipArchiveMode.Create))
				zip.CreateEntry("gamex86.dll");
		}

		/// <summary>
		/// Moves the current folder out of the tree first, so the folder being deleted is not the
		/// process's current one.
		/// </summary>
		public void Dispose()
		{
			Environment.CurrentDirectory = Path.GetTempPath();
			Directory.Delete(folder, true);
		}

		private string InstallPath(string relativePath)
		{
			// Paths are written with backslashes like the definitions, and converted so the same
			// strings work where the separator is '/'.
			return Path.Combine(install, relativePath.Replace('\\', Path.DirectorySeparatorChar));
		}

		private static T Get<T>(Form1 form, string name)
		{
			// GetField returns null for an unknown name, so a renamed field shows up here as a
			// NullReferenceException.
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void Call(Form1 form, string name, params object[] args)
		{
			// Exceptions thrown inside the method reach the test wrapped in a
			// TargetInvocationException.
			typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		/// <summary>
		/// Makes the form on the test's definitions, scans the install folder as the "..." button
		/// does once a folder is chosen, and picks a release.
		/// </summary>
		private Form1 Check(string release)
		{
			// This must be written before the constructor runs, because the form loads its
			// definitions when it is built.
			File.WriteAllText("d3check.xml", definitions);
			Form1 form = new Form1();
			Get<TextBox>(form, "txtFolder").Text = install;
			// Runs the same step the "..." button runs after a folder is chosen.
			Call(form, "ScanFolders");
			// Passing null keeps the state after loading. Setting SelectedItem to a description
			// raises the selection change that builds the report.
			if (release != null)
				Get<ComboBox>(form, "cboPackages").SelectedItem = release;
			return form;
		}

		[Fact]
		public void StartShowsWelcomeSummaryAndReleases()
		{
			// There is no d3check.xml yet, so this form runs on the built-in definitions.
			using (Form1 form = new Form1())
			{
				Assert.Contains("Doom 3 v1.3.1", Get<ComboBox>(form, "cboPackages").Items.Cast<string>());
				Assert.StartsWith("To check your Doom 3 installation", Get<RichTextBox>(form, "rtfReport").Text);
				Assert.Contains("Unknown Version", Get<RichTextBox>(form, "rtfDetails").Text);
			}

			// a definitions file in the current folder takes priority over the built-in one
			using (Form1 form = Check(null))
				Assert.Equal(new[] { "Old release", "New release", "Single player release" }, Get<ComboBox>(form, "cboPackages").Items.Cast<string>());
		}

		[Fact]
		public void UpdateAcceptedIsUsedAndSaved()
		{
			// Written first so that the first form starts from version 1.
			File.WriteAllText("d3check.xml", definitions);
			string newer = definitions.Replace("<version>1</version>", "<version>2</version>")
				.Replace("<files>", "<package><id>upd</id><description>Updated release</description><api>2</api><spmp>3</spmp></package><files>");

			using (HttpListener server = new HttpListener())
			using (Timer answer = new Timer())
			{
				// serves a page that is no definitions file, then the newer file, at the address
				// of the test's App.config
				string served = "Not found";
				AsyncCallback serve = null;
				// Reads served at the moment each request arrives. It listens again after every
				// page except the newer file, so the first form gets "Not found" and the second
				// gets version 2, and nothing is answered after that.
				serve = delegate (IAsyncResult ar)
				{
					HttpListenerContext context = server.EndGetContext(ar);
					string page = served;
					if (page != newer)
						server.BeginGetContext(serve, null);
					byte[] body = Encoding.UTF8.GetBytes(page);
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				};
				server.Prefixes.Add("http://127.0.0.1:8642/");
				server.Start();
				server.BeginGetContext(serve, null);

				// answers Yes to the question once it is open
				bool asked = false;
				// This is a Windows Forms timer, so it ticks on the UI thread while the modal
				// question pumps messages. The first open form that is not a Form1 is taken to be
				// the question, and setting its DialogResult closes it.
				answer.Interval = 100;
				answer.Tick += delegate
				{
					foreach (Form open in Application.OpenForms)
						if (!(open is Form1))
						{
							asked = true;
							open.DialogResult = DialogResult.Yes;
							break;
						}
				};
				answer.Start();

				// the program starts on the definitions it has
				using (Form1 form = new Form1())
					Assert.Equal(3, Get<ComboBox>(form, "cboPackages").Items.Count);
				// The change is made only after the first form is disposed, so only the second
				// form sees the newer file.
				served = newer;

				using (Form1 form = new Form1())
				{
					Assert.True(asked);
					Assert.Contains("Updated release", Get<ComboBox>(form, "cboPackages").Items.Cast<string>());
				}
			}
			// Shows that the accepted file replaced the one on disk, not only the loaded copy.
			Assert.Contains("<version>2</version>", File.ReadAllText("d3check.xml"));
		}

		[Fact]
		public void RegistryInstallPathIsShownAndScanned()
		{
			// Writing under LocalMachine needs the rights to change that hive. The finally block
			// removes the key even when an assertion fails.
			RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\id\Doom 3");
			try
			{
				key.SetValue("InstallPath", install);
				key.Close();
				using (Form1 form = new Form1())
				{
					Assert.Equal(install, Get<TextBox>(form, "txtFolder").Text);
					TreeNode root = Get<TreeView>(form, "tvwFolders").Nodes[0];
					Assert.Equal(install, root.Text);
					// Find with searchAllChildren matches node names at any depth, so file nodes
					// are keyed by their full path.
					Assert.NotEmpty(root.Nodes.Find(InstallPath(@"base\pak000.pk4"), true));
				}
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\id\Doom 3");
			}
		}

		[Fact]
		public void TreeNamesEachFile()
		{
			using (Form1 form = Check(null))
			{
				TreeView tree = Get<TreeView>(form, "tvwFolders");
				Func<string, TreeNode> node = delegate (string path) { return tree.Nodes.Find(InstallPath(path), true)[0]; };

				// 12 files, 2 folders and the install folder itself
				Assert.Equal(15, tree.GetNodeCount(true));
				// A known file's tooltip is its description, a blank line, then the release that
				// contains it.
				Assert.Equal("Old data\n\nReleased in: Old release", node(@"base\pak000.pk4").ToolTipText);
				Assert.Equal("Client program\n\nReleased in: New release", node("Doom3.exe").ToolTipText);
				Assert.Equal("Settings", node(@"base\DoomConfig.cfg").ToolTipText);
				Assert.Equal("A screenshot", node(@"base\shot.jpg").ToolTipText);
				Assert.Equal("This is a custom map file\n\nArena", node(@"base\map.pk4").ToolTipText);
				// An unknown file shows its relative path and checksum, and is drawn in grey.
				Assert.Equal("Unknown file base\\zzz.pk4\n\nChecksum: 0c821f675f132d790b3f25e79da739a7", node(@"base\zzz.pk4").ToolTipText);
				Assert.Equal(Color.Gray, node(@"base\zzz.pk4").ForeColor);
				Assert.NotEqual(Color.Gray, node(@"base\pak000.pk4").ForeColor);
			}
		}

		[Fact]
		public void ReportChecksTheReleaseAndItsBase()
		{
			using (Form1 form = Check("New release"))
			{
				string report = Get<RichTextBox>(form, "rtfReport").Text;
				Assert.Contains("base\\pak000.pk4: OK", report);
				// The content of pak001 differs from New data but matches the checksum-only Old
				// sounds entry, so the name is known and the version is wrong.
				Assert.Contains("base\\pak001.pk4: Wrong Version\nThe file above is the wrong version: Old sounds\nThe version should be: New data", report);
				Assert.Contains("base\\pak002.pk4: Unknown Version\nThe file name above is right but the file does not match any known version" +
					"\nThe checksum value for the unknown file is 795f3202b17cb6bc3d4b771d8c6c9eaf", report);
				Assert.Contains("base\\pak003.pk4: Missing\n", report);
				// pak004 is missing from base, but its checksum matches the copy in d3xp, so it is
				// reported as in the wrong folder.
				Assert.Contains("base\\pak004.pk4: \nThe correct file has been located [d3xp\\pak004.pk4]. It is in wrong folder.\n", report);
				Assert.Contains("doomded.x86: Missing\n", report);
				Assert.Contains("The following Pakfile(s) have been found that are from a different version:", report);
				Assert.Contains("\tbase\\pak005.pk4 * #\n", report);
				// The content of pak006 matches the entry with api 1, while the selected release
				// has api 2.
				Assert.Contains("\tbase\\pak006.pk4 file has 'wrong game API DLL version' for the selected install\n", report);
				Assert.Contains("custom map Pakfile(s) have been found:\n\tbase\\map.pk4\n", report);
				Assert.Contains("\tbase\\mod.pk4 ***", report);
				Assert.Contains("*** These files contain custom gamecode.", report);
				// zzz.pk4 is unknown but holds no game code, so it must not appear in the ***
				// list.
				Assert.DoesNotContain("\tbase\\zzz.pk4 ***", report);
			}
		}

		[Fact]
		public void InstallTypeFollowsTheRelease()
		{
			using (Form1 form = Check("New release"))
			{
				RichTextBox report = Get<RichTextBox>(form, "rtfReport");
				RadioButton single = Get<RadioButton>(form, "radioSingle");
				RadioButton client = Get<RadioButton>(form, "radioClient");
				RadioButton server = Get<RadioButton>(form, "radioServer");

				// Each change of install type rebuilds the report at once, so each assertion reads
				// the fresh text.
				server.Checked = true;
				Assert.Contains("Doom3.exe: [not required when running a dedicated server] OK", report.Text);
				client.Checked = true;
				Assert.Contains("doomded.x86: [not required to join a server as a player] Missing", report.Text);
				single.Checked = true;
				Assert.Contains("doomded.x86: [not required for single player mode] Missing", report.Text);

				// a release for single player alone has no server or multiplayer, and Multiplayer
				// falls back to All
				client.Checked = true;
				Get<ComboBox>(form, "cboPackages").SelectedItem = "Single player release";
				Assert.True(single.Enabled);
				// spmp 1 disables both multiplayer types, and the checked one is cleared.
				Assert.False(client.Enabled || server.Enabled || client.Checked);
				Assert.True(Get<RadioButton>(form, "radioAny").Checked);
			}
		}

		[Fact]
		public void CopyPutsTheReportOnTheClipboard()
		{
			using (Form1 form = Check("New release"))
			{
				Button copy = Get<Button>(form, "buttonCopy");
				Assert.True(copy.Enabled);
				// The click handler is called directly, with the button as sender, as a click
				// would call it.
				Call(form, "buttonCopy_Click", copy, EventArgs.Empty);
				string text = Clipboard.GetText();
				// The report text uses "\n", while the copied text has "\r\n" line breaks.
				Assert.Equal(Get<RichTextBox>(form, "rtfReport").Text.Replace("\n", "\r\n"), text);
				Assert.Contains("base\\pak000.pk4: OK\r\n", text);
			}
		}
	}
}
