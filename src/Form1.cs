/*
 * Checks a Doom 3 install folder against an XML definitions document and shows a coloured report.
 * LoadDefinitions fills xml, the constructor lists its packages in cboPackages, and ScanFolders
 * walks the chosen folder into tvwFolders while filling fileList and checksumList with what is on
 * disk. Choosing a package or a mode radio button runs GetResults. GetResults clears every file's
 * seen flag, calls CheckForFile for each expected file id, then reports the still-unseen files
 * through the package's conflicts and catch patterns. Only ScanFolders clears and rebuilds both
 * lists, so a report always reflects the last scan.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace d3check
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Outcome of checking one expected file; its integer value is used as an index into the
		/// stats array in GetResults.
		/// </summary>
		private enum GameFileStatus
		{
			Ok,
			Missing,
			Incorrect,
			Duplicated,
			Unknown,
			Skipped
		}

		/// <summary>
		/// Definitions document queried by XPath throughout; LoadDefinitions may replace it with a
		/// downloaded document before the constructor reads packages from it.
		/// </summary>
		private XmlDocument xml = new XmlDocument();
		/// <summary>
		/// Description nodes of the packages in document order, which is also the order of the
		/// cboPackages items.
		/// </summary>
		private XmlNodeList packages;
		/// <summary>
		/// Used as a set: it holds each distinct checksum of a pak file found by the scan, with the
		/// value always 1, so CheckForFile can tell whether a required pak exists anywhere in the
		/// tree.
		/// </summary>
		private Dictionary<string, int> checksumList = new Dictionary<string, int>();
		/// <summary>
		/// Every scanned file keyed by its relative path; the seen flag marks files already
		/// accounted for in the current report.
		/// </summary>
		private Dictionary<string, LocalFile> fileList = new Dictionary<string, LocalFile>();

		public Form1()
		{
			InitializeComponent();

			// Must run before the package query below, which reads xml.
			LoadDefinitions();

			rtfDetails.Rtf = Properties.Resources.summary;
			rtfReport.Rtf = Properties.Resources.welcome;

			packages = xml.SelectNodes("doom3/package/description");
			foreach (XmlNode node in packages)
			{
				cboPackages.Items.Add(node.InnerText);
			}

			// When the registry names an install path, the folder is scanned at once; otherwise
			// the user picks it with the folder button.
			RegistryKey RegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\id\Doom 3");
			if (RegKey != null)
			{
				txtFolder.Text = RegKey.GetValue("InstallPath", "").ToString();
				RegKey.Close();

				ScanFolders();
			}
		}

		private void btnFolder_Click(object sender, EventArgs e)
		{
			folderBrowserDialog1.ShowNewFolderButton = false;
			// Opens the dialog at the current folder; cancelling leaves the previous scan in
			// place.
			folderBrowserDialog1.SelectedPath = txtFolder.Text;

			if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				txtFolder.Text = folderBrowserDialog1.SelectedPath;
				ScanFolders();
			}
		}

		/// <summary>
		/// Rebuilds all scan state from txtFolder.Text and returns the form to its state before any
		/// report.
		/// </summary>
		private void ScanFolders()
		{
			Program.Hourglass(true);

			fileList.Clear();
			checksumList.Clear();

			tvwFolders.Nodes.Clear();

			// reset all options to be default values
			radioAny.Checked = radioServer.Enabled = radioClient.Enabled = radioSingle.Enabled = true;

			// The root node holds the full folder path; ScanFolder adds the children under it.
			TreeNode parent = tvwFolders.Nodes.Add(txtFolder.Text);
			ScanFolder(txtFolder.Text, parent);
			parent.Expand();

			cboPackages.Enabled = true;
			// Clearing the selection raises SelectedIndexChanged, and GetResults returns at once
			// for -1; the welcome text then replaces any report produced while the radios were
			// reset above.
			cboPackages.SelectedIndex = -1;

			rtfReport.Rtf = Properties.Resources.welcome;

			Program.Hourglass(false);
		}

		/// <summary>
		/// Quotes a value for an XPath predicate. Example: O'Brien has an apostrophe but no double
		/// quote, so it becomes "O'Brien"; a'b"c has both, so it becomes concat('a',"'",'b"c').
		/// </summary>
		private static string XPathLiteral(string value)
		{
			if (value.IndexOf('\'') < 0)
				return "'" + value + "'";
			if (value.IndexOf('"') < 0)
				return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		private void ScanFolder(string folder, TreeNode parent)
		{
			// Length of the chosen root path, handed to each LocalFile; it is read from txtFolder,
			// so it stays the same through the recursion.
			int rootLen = txtFolder.Text.Length;

			foreach (string filePath in Directory.GetFiles(folder))
			{
				FileInfo fi = new FileInfo(filePath);
				LocalFile lf = new LocalFile(fi, rootLen);

				// The node key is the full path, and the Tag holds the relative path.
				TreeNode fileNode = parent.Nodes.Add(filePath, fi.Name);
				fileNode.Tag = lf.relativePath;

				// fileList is used to make sure all the files in the folder tree have been 'seen'
				fileList.Add(lf.relativePath, lf);

				// Only pak files feed checksumList; repeated checksums are skipped because
				// Dictionary.Add throws on a duplicate key.
				if (lf.IsPak() && !checksumList.ContainsKey(lf.Checksum()))
					checksumList.Add(lf.Checksum(), 1);

				string tooltip = "Unknown file " + lf.relativePath;
				// Lookup order is checksum, then full relative path, then bare file name, then
				// each wildcard regex in document order; the first hit wins.
				XmlNode def = xml.SelectSingleNode("doom3/files/file[checksum='" + lf.Checksum() + "']");

				bool found = def != null;			// the match was found by checksum

				if (!found)
				{
					// try to match the entire path
					string path = lf.relativePath;
					def = xml.SelectSingleNode("doom3/files/file[path=" + XPathLiteral(path) + "]");

					if (def == null)
					{
						// try to match the file name
						path = fi.Name;
						def = xml.SelectSingleNode("doom3/files/file[path=" + XPathLiteral(path) + "]");
					}

					if (def == null)
					{
						// try to match by wildcard
						foreach (XmlNode wc in xml.SelectNodes("doom3/wildcards/match"))
						{
							// A matching wildcard node becomes def itself, so it needs a
							// description child just as a file node does.
							Regex re = new Regex(wc.SelectSingleNode("path").InnerText);
							Match m = re.Match(lf.relativePath);
							if (m.Success)
							{
								def = wc;
								break;
							}
						}
					}
				}

				if (def != null)
				{
					tooltip = def.SelectSingleNode("description").InnerText;

					// A file definition's id is looked up in the package contents lists to name
					// the package that released it.
					XmlNode packNode = def.SelectSingleNode("id");
					if (packNode != null)
					{
						packNode = xml.SelectSingleNode("doom3/package[contents/id='" + packNode.InnerText + "']");
						tooltip += "\n\nReleased in: " + packNode.SelectSingleNode("description").InnerText;
					}

					packNode = def.SelectSingleNode("map");
					if (packNode != null)
					{
						tooltip = "This is a custom map file\n\n" + tooltip;
					}
				}
				else
				{
					// Grey marks files that no lookup step could identify.
					fileNode.ForeColor = Color.Gray;
				}

				// The checksum is shown for paks not identified by checksum, even when a path or
				// wildcard matched.
				if (!found && lf.IsPak())
				{
					tooltip += "\n\nChecksum: " + lf.Checksum();
				}

				fileNode.ToolTipText = tooltip;
			}

			foreach (string subFolder in Directory.GetDirectories(folder))
			{
				DirectoryInfo di = new DirectoryInfo(subFolder);
				TreeNode subNode = parent.Nodes.Add(subFolder, di.Name);
				ScanFolder(subFolder, subNode);
			}
		}

		private void cboPackages_SelectedIndexChanged(object sender, EventArgs e)
		{
			GetResults();
		}

		/// <summary>
		/// Loads the local d3check.xml, falling back to the embedded copy if that fails, then
		/// offers a newer copy from the UpdateAddress app setting.
		/// </summary>
		private void LoadDefinitions()
		{
			// With no resolver, external DTDs and entities named in the definitions are not
			// fetched.
			xml.XmlResolver = null;
			try
			{
				xml.Load(@"d3check.xml");
			}
			catch (Exception)
			{
				xml.LoadXml(Properties.Resources.definitions);
			}

			try
			{
				XmlDocument newDefs = new XmlDocument();
				newDefs.XmlResolver = null;
				newDefs.Load(ConfigurationManager.AppSettings["UpdateAddress"]);
				// Versions are compared as plain strings using culture-sensitive CompareTo, not as
				// numbers.
				if (newDefs.SelectSingleNode("/doom3/version").InnerText.CompareTo(xml.SelectSingleNode("/doom3/version").InnerText) > 0)
					if (MessageBox.Show("An updated version of the Doom 3 Pak definition file is available.\n\nDo you want to use the new version?", "Update Available", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						xml = newDefs;
						// The accepted download is saved locally, so it is the file picked up at
						// the next start. Where the folder can't be written, it is used for this run only.
						xml.Save("d3check.xml");
					}
			}
			catch (Exception)
			{
				// no internet connection available to check for updated xml file, a download that
				// is not a definitions file, or a folder the accepted file can't be saved to
			}
		}

		/// <summary>
		/// Checks one expected file id against the scan, appends one coloured line to rtfReport,
		/// and marks the matching local file as seen.
		/// </summary>
		private GameFileStatus CheckForFile(string id)
		{
			GameFileStatus result = GameFileStatus.Ok;

			string msg = "";
			string moreMsg = "";

			// Ids with no file definition produce no report line and count as Ok.
			XmlNode fn = xml.SelectSingleNode("/doom3/files/file[id='" + id + "']");
			if (fn != null)
			{
				LocalFile lf = null;

				XmlNode checksumNode = fn.SelectSingleNode("checksum");
				XmlNode pathNode = fn.SelectSingleNode("path");
				XmlNode apiNode = fn.SelectSingleNode("apiNode");
				if (apiNode != null)
				{
					string serverNode = apiNode.SelectSingleNode("server").InnerText;
				}
				string path = pathNode.InnerText;

				// The definition's path must be in the same relative form as
				// LocalFile.relativePath, because it is the fileList key.
				bool pakFound = fileList.TryGetValue(path, out lf);
				if (pakFound)
					lf.seen = true;

				if (checksumNode != null)
				{
					string pakFileChecksum = checksumNode.InnerText;
					string localFileChecksum = pakFound ? lf.Checksum() : "";
					bool fileExists = checksumList.ContainsKey(pakFileChecksum);
					// Example: a file present at its path with the expected checksum sets okFile
					// and msg becomes OK; present with another checksum gives Incorrect or
					// Unknown; absent, with that checksum nowhere in the tree, gives Missing.
					bool okFile = pakFileChecksum == localFileChecksum;
					if (okFile)
						msg = "OK";
					else
					{
						if (pakFound)
						{
							XmlNode versionCheck = xml.SelectSingleNode("/doom3/files/file[checksum='" + localFileChecksum + "']/description");
							if (versionCheck == null)
							{
								result = GameFileStatus.Unknown;
								msg = "Unknown Version\nThe file name above is right but the file does not match any known version" +
									"\nThe checksum value for the unknown file is " + localFileChecksum;
							}
							else
							{
								result = GameFileStatus.Incorrect;
								msg = "Wrong Version\nThe file above is the wrong version: " + versionCheck.InnerText;
							}
							msg += "\nThe version should be: " + fn.SelectSingleNode("description").InnerText;
						}

						// If the file is absent at its path but its checksum exists elsewhere,
						// result stays Ok and msg stays empty, so the path is drawn red and only
						// moreMsg below tells where the copy is.
						if (!pakFound && !fileExists)
						{
							result = GameFileStatus.Missing;
							msg = "Missing\nThe file above is missing and is required to play the version you selected";
						}
					}

					if (fileExists)
					{
						// search for locations where the file may be found
						foreach (KeyValuePair<string, LocalFile> kvp in fileList)
						{
							LocalFile lf2 = kvp.Value;
							// A copy at the expected path itself is skipped; only other locations
							// are listed.
							if (lf2.Checksum() == pakFileChecksum && lf2.relativePath != path)
							{
								bool wrongFolder = !path.StartsWith(lf2.folder);
								bool wrongName = !path.EndsWith(lf2.name);
								if (okFile)
									moreMsg += "\nAnother copy of the file above has been found [" + lf2.relativePath + "].";
								else
								{
									moreMsg += "\nThe correct file has been located [" + lf2.relativePath + "].";
									if (wrongFolder)
										moreMsg += " It is in wrong folder.";
								}
								if (wrongName)
									moreMsg += " It has the wrong file name.";

							}
						}
					}

				}
				else
				{
					// I don't know the version for multi-player maps 
					result = (pakFound ? GameFileStatus.Ok : GameFileStatus.Missing);
					msg = (pakFound ? "OK" : "Missing\nThe file above is missing and is required to play the version you selected");
				}

				// Only the exact text OK counts as success for the colour.
				bool ok = msg == "OK";
				rtfReport.SelectionColor = (ok ? Color.Green : Color.Red);
				rtfReport.AppendText("\n" + path); 
				rtfReport.SelectionColor = Color.Black;
				rtfReport.AppendText(": ");

				// These notes depend on the client and server marker children of the file
				// definition; they only annotate the line and leave result unchanged.
				if (radioServer.Checked && fn.SelectSingleNode("client") != null)
				{
					rtfReport.AppendText("[not required when running a dedicated server] ");
				}
				if (radioClient.Checked && fn.SelectSingleNode("server") != null)
				{
					rtfReport.AppendText("[not required to join a server as a player] ");
				}
				if (radioSingle.Checked && fn.SelectSingleNode("server") != null)
				{
					rtfReport.AppendText("[not required for single player mode] ");
				}

				rtfReport.AppendText(msg);

				if (moreMsg.Length > 0)
				{
					rtfReport.SelectionColor = Color.DarkRed;
					rtfReport.AppendText(moreMsg);
				}
			}

			return result;
		}

		/// <summary>
		/// Rebuilds the whole report for the selected package and mode. The order of stages
		/// matters: each stage marks the files it reports as seen, which keeps them out of every
		/// later stage.
		/// </summary>
		private void GetResults()
		{
			// for reporting
			int[] stats = new int[10];

			// With no package chosen nothing is reported, and the copy button keeps its state.
			if (cboPackages.SelectedIndex == -1)
				return;

			// Find the package definition

			XmlNode package = xml.SelectSingleNode("/doom3/package[description='" + cboPackages.SelectedItem + "']");
			if (package != null)
			{
				string apiVersion = package.SelectSingleNode("api").InnerText;

				// spmp is a bit mask: bit 0 enables single player, bit 1 enables both multiplayer
				// modes. Example: 2 disables Single Player and enables the other two; 3 enables
				// all three.
				int spmp = Convert.ToInt32(package.SelectSingleNode("spmp").InnerText);
				// enable only the installation types (server, client, single) that are valid based on the selected package
				radioSingle.Enabled = (spmp & (1 << 0)) == (1 << 0);
				radioServer.Enabled = radioClient.Enabled = (spmp & (1 << 1)) == (1 << 1);

				// switch everything back to 'All' if the current option is not valid
				if (!radioSingle.Enabled && radioSingle.Checked)
				{
					radioSingle.Checked = false;
					// Setting radioAny.Checked raises CheckedChanged, which re-enters GetResults
					// with All selected; this call then clears and rebuilds the report below
					// anyway.
					radioAny.Checked = true;
				}
				if (!radioServer.Enabled && radioServer.Checked)
				{
					radioServer.Checked = false;
					radioAny.Checked = true;
				}
				if (!radioClient.Enabled && radioClient.Checked)
				{
					radioClient.Checked = false;
					radioAny.Checked = true;
				}

				// Create the report

				rtfReport.Clear();
				rtfReport.SelectionColor = Color.Blue;
				rtfReport.AppendText("You have chosen to compare the files in this folder:\n\t");
				rtfReport.SelectionColor = Color.Black;
				rtfReport.AppendText(txtFolder.Text);

				rtfReport.SelectionColor = Color.Blue;
				rtfReport.AppendText("\nto see if they are compatible with:\n\t");
				rtfReport.SelectionColor = Color.Black;
				rtfReport.AppendText(cboPackages.SelectedItem + "\n");

				foreach (KeyValuePair<string, LocalFile> kvp in fileList)
					kvp.Value.seen = false;

				// Go for each base path in the Base installation node
				foreach (XmlNode baseNode in package.SelectNodes("base"))
				{
					// Each base entry names another package whose contents are also required; they
					// are checked before this package's own contents, and each returned status is
					// counted in stats.
					foreach (XmlNode id in xml.SelectNodes("/doom3/package[id='" + baseNode.InnerText + "']/contents/id"))
						stats[(int)CheckForFile(id.InnerText)]++;
				}

				// Go for each file in the Content node
				foreach (XmlNode id in package.SelectNodes("contents/id"))
					stats[(int)CheckForFile(id.InnerText)]++;

				// Check Conflicts
				XmlNode conflicts = package.SelectSingleNode("conflicts");
				// Unseen files that match the package's conflicts regex and are known by checksum
				// are listed as coming from a different version.
				if (conflicts != null)
				{
					bool foundConflict = false;

					Regex re = new Regex(conflicts.InnerText);
					bool serverHit = false;
					bool singleHit = false;
					foreach (KeyValuePair<string, LocalFile> kvp in fileList)
					{
						LocalFile lf = kvp.Value;
						if (!lf.seen)
						{
							Match m = re.Match(lf.relativePath);
							if (m.Success)
							{
								XmlNode fn = xml.SelectSingleNode("/doom3/files/file[checksum='" + lf.Checksum() + "']");
								if (fn != null)
								{
									// Marking them seen keeps these files out of the catch passes
									// below.
									lf.seen = true;

									XmlNode apiNode = fn.SelectSingleNode("api");
									string apiText = apiNode != null ? apiNode.InnerText : "";
									if (!foundConflict)
									{
										foundConflict = true;
										rtfReport.SelectionColor = Color.Black;
										rtfReport.AppendText("\n\nThe following Pakfile(s) have been found that are from a different version:");
									}
									rtfReport.SelectionColor = Color.Red;
									rtfReport.AppendText("\n\t" + lf.relativePath);
									rtfReport.SelectionColor = Color.Black;
									// A file whose api differs from the package's api is flagged;
									// files with no api text get the * and # markers instead,
									// depending on which modes are enabled and chosen.
									if (apiText.Length > 0 && apiText != apiVersion)
									{
										rtfReport.AppendText(" file has 'wrong game API DLL version' for the selected install");
									}

									// check for multiplayer conflicts

									if (apiText.Length == 0 && radioServer.Enabled)
									{
										// this path is in both client and multiplayer sides
										if (radioServer.Checked || radioAny.Checked)
										{
											rtfReport.AppendText(" *");
											serverHit = true;
										}
									}
									if (apiText.Length == 0 && radioSingle.Enabled)
									{
										// this path is in singleplayer side 
										if (radioSingle.Checked || radioAny.Checked)
										{
											rtfReport.AppendText(" #");
											singleHit = true;
										}
									}
								}

							}
						}
					}
					rtfReport.SelectionColor = Color.Black;
					if (serverHit)
						rtfReport.AppendText("\n* Players joining your server will need these file(s) and gameplay may be affected");
					if (singleHit)
						rtfReport.AppendText("\n# Single player gameplay might be affected by these files.");
				}

				// Catch makes two passes over the still-unseen files that match its regex: custom
				// maps known by checksum first, then everything left, listed as unidentified.
				XmlNode catchAll = package.SelectSingleNode("catch");
				if (catchAll != null)
				{
					// Files 'catch' - use the regular expression to identify any files not yet seen that are in original installation
					bool foundExtra = false;

					Regex re = new Regex(catchAll.InnerText);
					bool serverHit = false;
					bool gamecodeHit = false;
					foreach (KeyValuePair<string, LocalFile> kvp in fileList)
					{
						LocalFile lf = kvp.Value;
						if (!lf.seen)
						{
							Match m = re.Match(lf.relativePath);
							if (m.Success)
							{
								XmlNode map = xml.SelectSingleNode("/doom3/files/file[checksum='" + lf.Checksum() + "']/map");
								if (map != null)
								{
									lf.seen = true;
									if (!foundExtra)
									{
										foundExtra = true;
										rtfReport.SelectionColor = Color.Black;
										rtfReport.AppendText("\n\nThe following custom map Pakfile(s) have been found:");
									}
									rtfReport.AppendText("\n\t" + lf.relativePath);
								}
							}
						}
					}
					if (foundExtra)
					{
						if (radioServer.Checked || radioAny.Checked)
							rtfReport.AppendText("\nPlayers joining your server will need these file(s)");
					}

					serverHit = false;
					foundExtra = false;
					foreach (KeyValuePair<string, LocalFile> kvp in fileList)
					{
						LocalFile lf = kvp.Value;
						if (!lf.seen)
						{
							Match m = re.Match(lf.relativePath);
							if (m.Success)
							{
								// Each remaining match is marked seen whether or not it is known,
								// so it is listed once.
								lf.seen = true;

								XmlNode apiNode = xml.SelectSingleNode("/doom3/files/file[checksum='" + lf.Checksum() + "']/api");
								string apiText = apiNode != null ? apiNode.InnerText : "";
								if (!foundExtra)
								{
									foundExtra = true;
									rtfReport.SelectionColor = Color.Black;
									rtfReport.AppendText("\n\nThe following Pakfile(s) have been found that could not be identified:");
								}
								rtfReport.AppendText("\n\t" + lf.relativePath);
								// In server or All mode, gamecode files get ***; other files with
								// no api text are taken as probable custom maps.
								if (radioServer.Checked || radioAny.Checked)
								{
									if (lf.gamecode)
									{
										rtfReport.AppendText(" ***");
										gamecodeHit = true;

									}
									else if (apiText.Length == 0)
									{
										serverHit = true;
									}
								}
							}
						}
					}
					if (gamecodeHit)
					{
						rtfReport.AppendText("\n*** These files contain custom gamecode.");
					}
					if (serverHit)
						rtfReport.AppendText("\nThese are probably custom maps that you have installed or downloaded from a game server.");
					if (serverHit)
					{
						if (radioServer.Checked || radioAny.Checked)
							rtfReport.AppendText("\nPlayers joining your server will need these file(s)");
					}
				}
			}

			// Also reached when the selected description matches no package node.
			buttonCopy.Enabled = true;
		}

		private void radioBoth_CheckedChanged(object sender, EventArgs e)
		{
			GetResults();
		}

		/// <summary>
		/// Copies the report with CRLF line ends, since the control's text uses bare \n, then opens
		/// the clicked link through the shell.
		/// </summary>
		private void rtfLinkClicked(object sender, LinkClickedEventArgs e)
		{
			Clipboard.SetText(rtfReport.Text.Replace("\n", "\r\n"));
			Process.Start(e.LinkText);
		}

		/// <summary>
		/// Uses the same CRLF conversion as rtfLinkClicked, so pasted text keeps its line breaks.
		/// </summary>
		private void buttonCopy_Click(object sender, EventArgs e)
		{
			Clipboard.SetText(rtfReport.Text.Replace("\n","\r\n"));
		}

	}
}
