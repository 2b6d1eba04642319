using Newtonsoft.Json;
using Retailer.Helpers;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share the program's static settings and its config.xml, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Retailer.Tests
{
    /// <summary>
    /// Points the program's settings at a folder of the test run and parses receipts through
    /// ReceiptParser as the program does.
    /// </summary>
    static class TestSettings
    {
        static TestSettings()
        {
            Settings.appDirectory = Path.Combine(Path.GetTempPath(), "solreMex-tests-" + Guid.NewGuid().ToString("N"));
            Program.tempDirectory = Settings.appDirectory + "/";
            Program.jobsDirectory = Settings.appDirectory + "/jobs/";
            Directory.CreateDirectory(Program.jobsDirectory);
        }

        public static void Save(POSType type, bool learningMode = false)
        {
            Settings.LoadSettings();
            Settings.CurrentSettings.POSType = type;
            Settings.CurrentSettings.LearningMode = learningMode;
            Settings.SaveSettings();
        }

        public static Receipt Parse(POSType type, string receiptData, string username = "retailer")
        {
            Save(type);
            bool hasNoUsername = false;
            return ReceiptParser.Parse(receiptData, username, ref hasNoUsername);
        }

        /// <summary>
        /// Parse with the thread's culture set to the one named, as on a machine of that culture.
        /// </summary>
        public static Receipt ParseIn(string culture, POSType type, string receiptData)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                return Parse(type, receiptData);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        /// <summary>
        /// The receipt's items as "Name|Count|Price" joined by ";", so that a failure shows the
        /// whole list.
        /// </summary>
        public static string Items(Receipt receipt)
        {
            List<Item> items = JsonConvert.DeserializeObject<List<Item>>(receipt.items);
            return string.Join(";", items.Select(i => i.Name + "|" + i.Count + "|" + i.Price));
        }

        /// <summary>
        /// The window of that type that the program opened on another thread, or null after 10 s.
        /// </summary>
        public static T WaitForForm<T>() where T : Form
        {
            for (int i = 0; i < 100; i++)
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null) return form;
                Thread.Sleep(100);
            }
            return null;
        }
    }
}
