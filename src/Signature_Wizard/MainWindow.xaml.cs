/*
 * Drives a four-step wizard that fills placeholders in mail signature files and assigns the
 * results to the mail accounts in the current user's registry profile. Each click on the Next
 * image calls StepForward, which disables the tabs and starts the single BackgroundWorker. DoWork
 * picks its task from iStep, and the completion handler advances iStep only when no error
 * occurred, then shows the tab with that index. Step 0 copies bundled signatures into the user's
 * signature folder and collects placeholders, prefilled from the directory where possible; step 1
 * writes the entered values into the files and lists the accounts; step 2 stores the chosen
 * signature names per account. itemList, otherSignaturesList, emailAdressList, sSignaturesFolder
 * and iOutlookVersion are filled by earlier steps and read by later ones, so the steps depend on
 * running in this order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.DirectoryServices;
using System.Collections.ObjectModel;
using System.ComponentModel;
using mshtml;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Signature_Wizard
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MahApps.Metro.Controls.MetroWindow
    {
        #region private fields and collections

        /// <summary>
        /// BackgroundWorker for Registry and Filesystem work.
        /// </summary>
        private BackgroundWorker backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// Collection of all PlaceHolder items.
        /// Updates the GUI if items changes.
        /// </summary>
        private ObservableCollection<PlaceHolderItem> itemList = new ObservableCollection<PlaceHolderItem>();

        /// <summary>
        /// Collection of all Email items in the Outlook profile used.
        /// Updates the GUI if items changes.
        /// </summary>
        private ObservableCollection<EmailAdressItem> emailAdressList = new ObservableCollection<EmailAdressItem>();

        /// <summary>
        /// Collection of all other Signature files.
        /// </summary>
        private List<string> otherSignaturesList = new List<string>();

        /// <summary>
        /// The signatures folder.
        /// </summary>
        private string sSignaturesFolder;

        /// <summary>
        /// Workflow step.
        /// </summary>
        private int iStep;

        /// <summary>
        /// The Version of Outlook.
        /// </summary>
        private int iOutlookVersion;
        #endregion


        #region internal fields
        /// <summary>
        /// language setting taken from the command line.
        /// </summary>
        internal string sLang;

        /// <summary>
        /// For restart Outlook again if changed.
        /// </summary>
        internal bool bRestartOulook;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            // Any argument containing "--lang=" sets sLang to everything after its seventh
            // character, so "--lang=de" gives "de"; if several arguments match, the last one wins.
            foreach (string commandLine in Environment.GetCommandLineArgs())
            {
                if (commandLine.Contains("--lang="))
                {
                    sLang = commandLine.Substring(7);
                }
            }

            //if outlook is running show dialog
            if (Process.GetProcessesByName("Outlook").Length != 0)
            {
                // Shown modally before InitializeComponent, so construction does not continue
                // until that dialog is closed; the dialog can set bRestartOulook on this window.
                OulookRunning oulookRunningWindow = new OulookRunning(this);
                oulookRunningWindow.ShowDialog();
            }
            InitializeComponent();

            //set language dictionary
            Shared.SetLanguageDictionary(sLang, this);

            // Wraps itemList in a view grouped by itemGroup, the signature file name without
            // extension, so the entry grid shows one group per signature; the preview handler
            // reads the group name from this grouping.
            ListCollectionView pholderGroupedCV = new ListCollectionView(this.itemList);
            pholderGroupedCV.GroupDescriptions.Add(new PropertyGroupDescription("itemGroup"));
            this.DataGrid_EnterData.DataContext = pholderGroupedCV;

            // The account grid binds to emailAdressList directly; the list stays empty until step
            // 1 fills it.
            this.Datagrid_SelectSignatures.DataContext = this.emailAdressList;

            // One worker serves every step, and DoWork switches on iStep, so iStep must stay
            // unchanged while the worker runs.
            backgroundWorker.DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
        }

        #endregion


        #region BackgroundWorker


        /// <summary>
        /// Background worker does all calculations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // iStep is read on the worker thread; only RunWorkerCompleted changes it, and that
            // runs after DoWork has returned.
            switch (iStep)
            {
                // Step 0: find a mail profile, stage the signature files and collect the
                // placeholders.
                case 0:
                    //Is Outlook installed?
                    try
                    {
                        // A missing key anywhere in this chain makes OpenSubKey return null and
                        // the next call throw; that, like the exception thrown for zero profiles,
                        // lands in the catch that tries the version-15 path.
                        int iOutlook14Profiles = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Windows NT").OpenSubKey("CurrentVersion").OpenSubKey("Windows Messaging Subsystem").OpenSubKey("Profiles").OpenSubKey("Outlook").OpenSubKey("9375CFF0413111d3B88A00104B2A6676").SubKeyCount;
                        if (iOutlook14Profiles == 0)
                        {
                            throw new ArgumentNullException();
                        }
                        else
                        {
                            this.iOutlookVersion = 14;
                        }
                    }
                    catch
                    {
                        try
                        {
                            // Same check under the Office 15.0 path; when both checks fail, an
                            // error is shown and the application is asked to shut down.
                            int iOutlook15Profiles = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Office").OpenSubKey("15.0").OpenSubKey("Outlook").OpenSubKey("Profiles").OpenSubKey("Outlook").OpenSubKey("9375CFF0413111d3B88A00104B2A6676").SubKeyCount;
                            if (iOutlook15Profiles == 0)
                            {
                                throw new ArgumentNullException();
                            }
                            else
                            {
                                this.iOutlookVersion = 15;
                            }
                        }
                        catch
                        {
                            MessageBox.Show(this.FindResource("NoProfilesFound").ToString(), this.FindResource("NoProfilesFoundHeader").ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
                            // Shutdown is invoked on the UI thread through the Dispatcher; the
                            // worker itself goes on with the rest of this case.
                            Dispatcher.Invoke(
                                new Action(() =>
                                   Application.Current.Shutdown()
                                )
                            );
                        }
                    }

                    // Per-user signature folder under the roaming profile, built from
                    // %USERPROFILE%; the later steps and the preview read and write files only
                    // here.
                    this.sSignaturesFolder = (Environment.GetEnvironmentVariable("userprofile") + @"\AppData\Roaming\Microsoft\Signatures");

                    //create signature folder if not exists
                    if (!Directory.Exists(this.sSignaturesFolder))
                    {
                        Directory.CreateDirectory(this.sSignaturesFolder);
                    }


                    //copy new signatures to signature folder
                    try
                    {
                        // Bundled signatures in the Signatures folder next to the executable
                        // overwrite same-named files in the user folder; a missing or empty source
                        // folder is ignored, and the files already in the user folder are used as
                        // they are.
                        string[] files = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + @"\Signatures");

                        if (files.Length == 0)
                        {
                            throw new FileNotFoundException();
                        }
                        else
                        {
                            foreach (string file in files)
                            {
                                File.Copy(file, this.sSignaturesFolder + @"\" + Path.GetFileName(file), true);
                            }
                        }

                    }
                    catch (FileNotFoundException)
                    {
                        //no files in folder
                    }
                    catch (DirectoryNotFoundException)
                    {
                        //no Signatures folder
                    }


                    //In AD search
                    string userName = Environment.UserName;
                    // Binds to the user's domain and searches for this account by sAMAccountName;
                    // the name is escaped so characters such as '*' or '(' cannot change the
                    // filter.
                    DirectoryEntry entry = new DirectoryEntry("LDAP://" + Environment.UserDomainName);
                    DirectorySearcher Dsearch = new DirectorySearcher(entry);
                    bool bNoADConnection = false;
                    int iADProperties = 0;
                    Dsearch.Filter = ("(&(objectClass=user)(samaccountname=" + EscapeLdapFilterValue(userName) + "))");
                    try
                    {
                        // This first FindOne only probes the connection: a COMException means no
                        // directory is reachable, and every placeholder is then left for manual
                        // entry.
                        Dsearch.FindOne();
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        //No Connection to AD
                        bNoADConnection = true;
                    }

                    //Read all files in the signature folder and build lists
                    foreach (string sFullFileName in Directory.GetFiles(sSignaturesFolder))
                    {

                        // Every file in the folder is scanned, whatever its extension, and grouped
                        // by its name without extension, so the .htm, .txt and .rtf variants of
                        // one signature share one group.
                        string contents = this.ReadFile(sFullFileName);

                        //search all placeholder strings in file
                        foreach (Match regmatch in Regex.Matches(contents, @"@#(.[^#@]*)#@", RegexOptions.None))
                        {
                            // A placeholder has the form @#name#@ or @#attribute&*name#@. For
                            // "@#mobile&*Mobile#@" the group is "mobile&*Mobile"; the text after
                            // the last "&*" ("Mobile") is the display name, and the part before it
                            // is the directory attribute.
                            string sRegMatch = regmatch.Groups[1].Value;
                            string sRegMatchWithoutAD = Regex.Split(sRegMatch, @"&\*")[Regex.Split(sRegMatch, @"&\*").Length - 1];
                            PlaceHolderItem placeholderitem = new PlaceHolderItem(sRegMatchWithoutAD, sRegMatch, Path.GetFileNameWithoutExtension(sFullFileName));

                            //so patterns can be in more than one signature file, add to the list only if not already there
                            if (!this.itemList.Contains(placeholderitem))
                            {
                                // The directory is queried only when it was reachable and the
                                // placeholder holds exactly one "&*"; a placeholder with two or
                                // more separators is treated as plain user input.
                                if (!bNoADConnection && Regex.Split(sRegMatch, @"&\*").Length == 2)
                                {
                                    // A non-empty attribute value prefills the item and is counted
                                    // in iADProperties; an empty or absent value leaves the item
                                    // for the user to fill in.
                                    if (GetProperty(Dsearch.FindOne(), Regex.Split(sRegMatch, @"&\*")[0]) != "")
                                    {
                                        // itemList is bound to the grid, so it is changed on the
                                        // UI thread through the Dispatcher.
                                        Dispatcher.Invoke(
                                            new Action(() =>
                                                this.itemList.Add(new PlaceHolderItem(sRegMatchWithoutAD, sRegMatch, Path.GetFileNameWithoutExtension(sFullFileName),
                                                                                        GetProperty(Dsearch.FindOne(), Regex.Split(sRegMatch, @"&\*")[0])))
                                            )
                                        );
                                        iADProperties += 1;
                                    }
                                    else
                                    {
                                        //empty in AD: the user enters the value
                                        Dispatcher.Invoke(new Action(() => this.itemList.Add(new PlaceHolderItem(sRegMatchWithoutAD, sRegMatch, Path.GetFileNameWithoutExtension(sFullFileName)))));
                                    }

                                }
                                else
                                {
                                    Dispatcher.Invoke(
                                        new Action(() =>
                                            this.itemList.Add(new PlaceHolderItem(sRegMatchWithoutAD, sRegMatch, Path.GetFileNameWithoutExtension(sFullFileName)))
                                        )
                                    );
                                }

                            }
                        }

                        //Build list of signatures without placeholders, needed for combo boxes
                        if (!new Regex(@"@#(.[^#@]*)#@", RegexOptions.None).IsMatch(contents) && !this.otherSignaturesList.Contains(Path.GetFileNameWithoutExtension(sFullFileName)))
                        {
                            // A file with no placeholder adds its name once to
                            // otherSignaturesList, and step 1 offers that name as a choice for
                            // every account.
                            Dispatcher.Invoke(
                                new Action(() =>
                                    this.otherSignaturesList.Add(Path.GetFileNameWithoutExtension(sFullFileName))
                                )
                            );
                        }
                    }

                    //Information for user about AD data found
                    if (iADProperties > 0)
                    {
                        // Shown once after all files are scanned, and only when at least one
                        // placeholder was prefilled from the directory.
                        MessageBox.Show(FindResource("Found_AD_DATA_Message").ToString(), FindResource("Found_AD_DATA_MessageHeader").ToString(), MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    break;

                // Step 1: write the entered values into the signature files, then list the mail
                // accounts with the signatures they can use.
                case 1:
                    //Replace all placeholders in files

                    //Get files in signature folder
                    string[] signatureFiles = Directory.GetFiles(sSignaturesFolder);

                    //iterate file names
                    foreach (string sFullFileName in signatureFiles)
                    {
                        //only process  these files
                        if (Path.GetExtension(sFullFileName) == ".htm" || Path.GetExtension(sFullFileName) == ".txt" || Path.GetExtension(sFullFileName) == ".rtf")
                        {
                            //read file content
                            string scontents = ReadFile(sFullFileName);

                            //process again all placeholders
                            if (Regex.Match(scontents, @"@#(.[^#@]*)#@", RegexOptions.None).Captures.Count != 0)
                            {
                                // Only the items whose itemGroup equals this file's name without
                                // extension are applied to it.
                                foreach (PlaceHolderItem piPholder in itemList)
                                {
                                    //take item from datas which has the same file name
                                    if (piPholder.itemGroup == Path.GetFileNameWithoutExtension(sFullFileName))
                                    {
                                        // A null value, meaning a field that was never filled in,
                                        // is passed to Replace as it is, and Replace then removes
                                        // the placeholder text from the file.
                                        string sValue = piPholder.itemValue;

                                        //do nothing if no value given
                                        if (sValue != null)
                                        {

                                            string extension = Path.GetExtension(sFullFileName);
                                            if (extension == ".htm")
                                            {
                                                // Line breaks typed in the grid become "<br/>" plus
                                                // a newline in HTML and the "\line " control word in
                                                // RTF, while plain text keeps them; "A\r\nB" becomes
                                                // "A<br/>\r\nB" in the .htm file.
                                                sValue = sValue.Replace(Environment.NewLine, "<br/>" + Environment.NewLine);
                                            }
                                            if (extension == ".rtf")
                                            {
                                                sValue = sValue.Replace(Environment.NewLine, "\\line ");
                                            }
                                        }

                                        // The full placeholder, including any attribute prefix, is
                                        // replaced, so a file whose placeholders all have items no
                                        // longer matches the placeholder pattern.
                                        scontents = scontents.Replace("@#" + piPholder.completePlaceholderName + "#@", sValue);
                                    }
                                }

                                //write new file content
                                this.WriteSignatureFile(sFullFileName, scontents);
                            }
                        }
                    }

                    //Open Outlook registry subkey
                    RegistryKey registryKey;
                    // Reopens the profile key that step 0 found, chosen by iOutlookVersion.
                    if (this.iOutlookVersion == 14)
                    {
                        registryKey = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Windows NT").OpenSubKey("CurrentVersion").OpenSubKey("Windows Messaging Subsystem").OpenSubKey("Profiles").OpenSubKey("Outlook").OpenSubKey("9375CFF0413111d3B88A00104B2A6676");
                    }
                    else
                    {
                        registryKey = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Office").OpenSubKey("15.0").OpenSubKey("Outlook").OpenSubKey("Profiles").OpenSubKey("Outlook").OpenSubKey("9375CFF0413111d3B88A00104B2A6676");
                    }

                    // Each subkey is one account of the profile. Every account gets its own list,
                    // which starts with the localized No_Signature entry, followed by the
                    // placeholder-free signatures and then each distinct placeholder group.
                    foreach (string subkey in registryKey.GetSubKeyNames())
                    {
                        List<string> tempSignaturesList = new List<string>();
                        tempSignaturesList.Add(this.FindResource("No_Signature").ToString());

                        //combine all signatures, signatures without placeholders and found in this current run of the registry adds.
                        foreach (string tempItemGoup in otherSignaturesList)
                        {
                            tempSignaturesList.Add(tempItemGoup);
                        }

                        foreach (PlaceHolderItem item in itemList)
                        {
                            if (!tempSignaturesList.Contains(item.itemGroup))
                            {
                                tempSignaturesList.Add(item.itemGroup);
                            }
                        }

                        //only add email adresses, not smtp 
                        if (Encoding.Unicode.GetString((byte[])(registryKey.OpenSubKey(subkey).GetValue("Account Name"))).Contains("@"))
                        {
                            // Account Name is stored as UTF-16 bytes. Only names containing '@'
                            // are listed, and the last two bytes, the terminating null character,
                            // are dropped for display. The subkey's full path, root included, is
                            // kept for Registry.SetValue in step 2, and the same list instance
                            // serves as both the new-mail and the reply choices.
                            Dispatcher.Invoke(
                                new Action(() =>
                                    this.emailAdressList.Add(new EmailAdressItem(Encoding.Unicode.GetString((byte[])(registryKey.OpenSubKey(subkey).GetValue("Account Name")), 0, ((byte[])(registryKey.OpenSubKey(subkey).GetValue("Account Name"))).Length - 2), registryKey.OpenSubKey(subkey).Name, tempSignaturesList, tempSignaturesList))
                                )
                            );
                        }
                    }
                    break;

                // Step 2: store the chosen signature names in each listed account's registry key.
                case 2:
                    //Write signatures selected to registry
                    foreach (EmailAdressItem emailAdressItem in this.emailAdressList)
                    {
                        //New Mail
                        if (emailAdressItem.selectedNewMailSignature != null)
                        {
                            // Choosing the localized No_Signature entry writes a single zero byte,
                            // while an unchanged (null) selection leaves the stored value as it
                            // is.
                            if (emailAdressItem.selectedNewMailSignature == (string)FindResource("No_Signature"))
                            {
                                Registry.SetValue(emailAdressItem.emailRegistrySubkey, "New Signature", new byte[1], RegistryValueKind.Binary);
                            }
                            else
                            {
                                // Each character is encoded with Encoding.Default and followed by
                                // one zero byte, and two more zero bytes end the value. For "Ab"
                                // this gives 41 00 62 00 00 00, the UTF-16 little-endian form with
                                // a null terminator for such ASCII text. The name must not be
                                // empty, because Substring(0, 1) throws on an empty string.
                                byte[] byteList = AppendArrays(Encoding.Default.GetBytes(emailAdressItem.selectedNewMailSignature.Substring(0, 1)), new byte[1]);
                                //iterate all characters in selected string
                                for (int i = 1; i < emailAdressItem.selectedNewMailSignature.Length; i++)
                                {
                                    byte[] byteOfOneCharacter = AppendArrays(Encoding.Default.GetBytes(emailAdressItem.selectedNewMailSignature.Substring(i, 1)), new byte[1]);
                                    byteList = AppendArrays(byteList, byteOfOneCharacter);
                                }

                                Registry.SetValue(emailAdressItem.emailRegistrySubkey, "New Signature", AppendArrays(byteList, new byte[2]), RegistryValueKind.Binary);
                            }
                        }

                        //Reply-Forward
                        if (emailAdressItem.selectedReplySignature != null)
                        {
                            // Same encoding as for new mail, written to the value used for replies
                            // and forwards.
                            if (emailAdressItem.selectedReplySignature == (string)FindResource("No_Signature"))
                            {
                                Registry.SetValue(emailAdressItem.emailRegistrySubkey, "Reply-Forward Signature", new byte[1], RegistryValueKind.Binary);
                            }
                            else
                            {
                                byte[] byteList = AppendArrays(Encoding.Default.GetBytes(emailAdressItem.selectedReplySignature.Substring(0, 1)), new byte[1]);
                                //iterate all characters in selected string
                                for (int i = 1; i < emailAdressItem.selectedReplySignature.Length; i++)
                                {
                                    byte[] byteOfOneCharacter = AppendArrays(Encoding.Default.GetBytes(emailAdressItem.selectedReplySignature.Substring(i, 1)), new byte[1]);
                                    byteList = AppendArrays(byteList, byteOfOneCharacter);
                                }
                                Registry.SetValue(emailAdressItem.emailRegistrySubkey, "Reply-Forward Signature", AppendArrays(byteList, new byte[2]), RegistryValueKind.Binary);
                            }
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// BackgroundWorker task is done.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //stay on this step if the work failed
            if (e.Error != null)
            {
                // A failed step is reported and iStep stays unchanged, so the same tab is shown
                // again and the next click reruns that step.
                MessageBox.Show(e.Error.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                this.iStep += 1;
            }
            // Tabs are indexed by step, so selecting iStep shows the tab for the step that follows
            // the work just completed.
            this.MainTabControl.SelectedIndex = this.iStep;
            this.MainTabControl.IsEnabled = true;
            this.Image_Button_Next.IsEnabled = true;
            this.ProgressBar_Indicator.IsIndeterminate = false;
        }

        #endregion


        #region Workflow navigation

        /// <summary>
        /// Listens to next or finished button.
        /// </summary>
        private void StepForward()
        {
            // Prepares the UI for the current step before the worker starts; step 0 needs no
            // preparation.
            switch (iStep)
            {
                case 1:
                    //step forward and one back select previous entered values in datagrid
                    this.DataGrid_EnterData.CurrentCell = new DataGridCellInfo();
                    break;

                case 2:
                    //Change image and end application
                    Image_Button_Next.Source = new BitmapImage(new Uri(@"./Resources/finished_hover.png", UriKind.Relative));
                    break;

                case 3:
                    //if checkbox selected then restart Outlook.
                    if (bRestartOulook)
                    {
                        // The restart was chosen in the dialog shown at startup; the process is
                        // started by the name Outlook.
                        Process outLookProcess = new Process();
                        outLookProcess.StartInfo.FileName = @"Outlook";
                        outLookProcess.Start();
                    }
                    // DoWork has no case for step 3, so the worker run started below does no work
                    // while the application shuts down.
                    Application.Current.Shutdown();
                    break;

                case 0:
                    break;
            }

            //Show progess bar, disable next button and call backgroundworker.
            MainTabControl.IsEnabled = false;
            // The Next image and the tabs stay disabled until RunWorkerCompleted, so a second
            // click cannot start the worker while it is still busy.
            Image_Button_Next.IsEnabled = false;
            ProgressBar_Indicator.IsIndeterminate = true;
            backgroundWorker.RunWorkerAsync();
        }

        #endregion


        #region filesystem work

        /// <summary>
        /// Read file content
        /// </summary>
        /// <param name="sFilename"></param>
        /// <returns></returns>
        public string ReadFile(string sFilename)
        {
            // A missing file yields an empty string, which holds no placeholders.
            string contents = "";

            if (File.Exists(sFilename))
            {
                // Reads with Encoding.Default, the same encoding WriteSignatureFile uses to write
                // the files back.
                using (StreamReader objStreamReader = new StreamReader(sFilename, Encoding.Default))
                {
                    contents = objStreamReader.ReadToEnd();
                }
            }

            return contents;
        }


        //merge arrays
        private byte[] AppendArrays(byte[] a, byte[] b)
        {
            // Returns a new array holding a's bytes followed by b's, so {1,2} and {3} give
            // {1,2,3}; neither input is changed.
            byte[] array = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, array, 0, a.Length);
            Buffer.BlockCopy(b, 0, array, a.Length, b.Length);
            return array;
        }


        /// <summary>
        /// write signature file
        /// </summary>
        /// <param name="sFilename"></param>
        /// <param name="sLines"></param>
        public void WriteSignatureFile(string sFilename, string sLines)
        {
            // Overwrites the whole file (append is false) using Encoding.Default, the encoding
            // ReadFile reads with.
            using (StreamWriter outputFile = new StreamWriter(sFilename, false, Encoding.Default))
            {
                outputFile.Write(sLines);
            }
        }


        /// <summary>
        /// get AD property
        /// </summary>
        /// <param name="searchResult"></param>
        /// <param name="PropertyName"></param>
        /// <returns></returns>
        public static string GetProperty(SearchResult searchResult, string PropertyName)
        {
            // Returns only the first value of a multi-valued attribute, and String.Empty when the
            // result lacks the attribute, which the callers treat as not prefilled.
            if (searchResult.Properties.Contains(PropertyName))
            {
                return searchResult.Properties[PropertyName][0].ToString();
            }
            else
            {
                return String.Empty;
            }
        }


        /// <summary>
        /// Escapes a value for use inside an LDAP search filter.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLdapFilterValue(string value)
        {
            // Null or empty input is returned as it is.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Backslash, '*', '(', ')' and the null character each become a backslash plus two hex
            // digits, so "a*b" becomes "a\2ab".
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append(@"\5c"); break;
                    case '*': escaped.Append(@"\2a"); break;
                    case '(': escaped.Append(@"\28"); break;
                    case ')': escaped.Append(@"\29"); break;
                    case '\0': escaped.Append(@"\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        #endregion

        //to allow one user to enter [enter] to signature fields.
        #region Multiline handling
        /// <summary>
        /// TextBox Keydown vor multiline if user enters [enter].
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Return inserts a line break at the caret instead of ending the edit, and marking the
            // event handled keeps the grid from processing the key as well.
            if (Key.Return == e.Key)
            {
                TextBox textBox = (TextBox)sender;
                int caretPosition = textBox.CaretIndex;
                textBox.Text = textBox.Text.Insert(caretPosition, Environment.NewLine);
                textBox.CaretIndex = caretPosition + 1;

                e.Handled = true;
            }
        }
        #endregion


        #region gui event listener

        /// <summary>
        /// proof if hide [hover action] of next of finish button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_Button_Next_MouseEnter(object sender, MouseEventArgs e)
        {
            // On the last step the finish image replaces the arrow; MouseLeave mirrors this with
            // the non-hover images.
            if (iStep != 3)
            {
                Image_Button_Next.Source = new BitmapImage(new Uri(@"./Resources/right_hover.png", UriKind.Relative));
            }
            else
            {
                Image_Button_Next.Source = new BitmapImage(new Uri(@"./Resources/finished_hover.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// proof if hide [hover action] of next of finish button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_Button_Next_MouseLeave(object sender, MouseEventArgs e)
        {
            if (iStep != 3)
            {
                Image_Button_Next.Source = new BitmapImage(new Uri(@"./Resources/right.png", UriKind.Relative));
            }
            else
            {
                Image_Button_Next.Source = new BitmapImage(new Uri(@"./Resources/finished.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// if pressed go to backgroundworker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_Button_Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.StepForward();
        }

        /// <summary>
        /// Preview code behind. Creates temporary file with placeholders in signature and shows in browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPreview_Click(object sender, RoutedEventArgs e)
        {
            //if user actually writes values into grid and then hits preview enter data prior.
            DataGrid_EnterData.CurrentCell = new DataGridCellInfo();

            Image image = (Image)sender;

            // The clicked image sits in a group header, so its DataContext is the
            // CollectionViewGroup whose Name is the signature name. That signature's .htm file is
            // copied to a file whose name ends in "_", so the original stays unchanged.
            string originalFilenname = sSignaturesFolder + @"\" + ((System.Windows.Data.CollectionViewGroup)(image.DataContext)).Name.ToString() + ".htm";
            string previewFilename = Path.GetDirectoryName(originalFilenname) + @"\" + Path.GetFileNameWithoutExtension(originalFilenname) + "_.htm";

            //copy original file
            File.Copy(originalFilenname, previewFilename, true);

            //read content of file
            string contents = ReadFile(previewFilename);

            //search for placeholders
            string smatch = "";
            if (Regex.Match(contents, @"@#(.[^#@]*)#@", RegexOptions.None).Captures.Count != 0)
            {
                foreach (PlaceHolderItem piPholder in itemList)
                {
                    // The trailing underscore is trimmed from the copy's name to find the items of
                    // the original signature; unset values become empty text, and line breaks
                    // become "<br/>".
                    if (piPholder.itemGroup == Path.GetFileNameWithoutExtension(previewFilename).TrimEnd(new char[] { '_' }))
                    {
                        smatch = "";
                        if (piPholder.itemValue != null)
                        {
                            smatch = piPholder.itemValue;
                            smatch = smatch.Replace(Environment.NewLine, "<br/>" + Environment.NewLine);
                        }

                        contents = contents.Replace("@#" + piPholder.completePlaceholderName + "#@", smatch);
                    }
                }

                //write content with new inserts into htm file
                WriteSignatureFile(previewFilename, contents);
            }

            //show file in browser
            Browser.Source = new Uri(previewFilename);

            //save name of prewiew file in tag property
            PreviewTabControl.Tag = previewFilename;

            //switch tab
            PreviewTabControl.SelectedIndex = 1;

            //Change window size in depanding on loaded signature size
            Browser.LoadCompleted += delegate(object o, System.Windows.Navigation.NavigationEventArgs ni)
            {
                HTMLDocument doc = Browser.Document as mshtml.HTMLDocument;
                if (doc != null && doc.body != null)
                {   // Size the window to the page content bounds, with a little blank space around it.
                    // After loading, the window is resized to the page's scroll size plus 5 pixels
                    // of width and 55 pixels of height.
                    IHTMLElement2 body = (IHTMLElement2)doc.body;
                    this.Width = body.scrollWidth + 5;
                    this.Height = body.scrollHeight + 55;

                    // Tidy up by hiding the browser scroll-bars.
                    body.runtimeStyle.overflow = "hidden";
                }
            };

            e.Handled = true;
        }

        /// <summary>
        /// Back button of preview tab. Deletes temporary preview file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Preview_Back_Click(object sender, RoutedEventArgs e)
        {
            //delete preview file
            File.Delete(PreviewTabControl.Tag.ToString());

            // Tag, which ButtonPreview_Click set, named the temporary copy deleted above; the view
            // then goes back to the first tab.
            e.Handled = true;
            PreviewTabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// User can select who ever cell instead of only first cell. Jpst for nicer gui.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // On the first click, a cell that is neither editing nor read-only gets focus and is
            // selected; when the grid selects full rows, its whole row is selected instead.
            DataGridCell cell = sender as DataGridCell;
            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }
                DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
                if (dataGrid != null)
                {
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!cell.IsSelected)
                            cell.IsSelected = true;
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(cell);
                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Walks up the visual tree, starting with the element itself, and returns the first
        /// element of type T, or null once the root is passed without a match.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        #endregion

    }
}
