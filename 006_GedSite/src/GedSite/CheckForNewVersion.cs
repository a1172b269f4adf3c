/*
 * Asks a version-check web service whether a newer release exists. The first "||"-separated part
 * of the reply is an integer: positive is a newer version number, zero means up to date, and
 * negative means a beta build. The second part is a message to show. Check makes a blocking
 * request and reports every outcome in a dialog. QueryUpgrade respects a configured period,
 * requests asynchronously and only calls back when an upgrade exists. Both build the same URL,
 * carrying the running version and a serial value.
 */
using CalnoVia.PropertyControls;
using CalnoVia.Text;
using CalnoVia.Utility;
using System;
using CalnoVia.Properties;
using System.Windows.Forms;
using System.Reflection;

namespace GedSite
{
    internal sealed class CheckForNewVersion
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>
        /// An empty reply shows the localized check-version warning. A reply whose first part is
        /// not an integer is logged and otherwise ignored.
        /// </summary>
        public static void Check(PropertiesContext propertiesContext, Version currentVersion, HelpPage helpPage)
        {
            var response = HttpRequest.Get(GetUrl(currentVersion));
            if (!string.IsNullOrEmpty(response))
            {
                log.Info("Response={0}", response);
                var (newVersion, message, _) = response.SplitAt("||");

                if (int.TryParse(newVersion, out int n))
                {
                    if (n > 0)
                    {
                        NewVersionAvailable(propertiesContext, n, message, helpPage);
                    }
                    else if (n == 0)
                    {
                        UsingCurrentVersion(propertiesContext, message);
                    }
                    else
                    {
                        UsingBetaVersion();
                    }
                }
            }
            else
            {
                var msg = propertiesContext.GetName("ui.error-check-version");
                Messenger.ShowMsg(Messenger.MessageSeverity.Warning, msg);
            }
        }

        private static string GetUrl(Version currentVersion)
        {
            // E.g. version 3.2.1 gives "<VersionCheckUrl>?maj=3&min=2&bld=1".
            var s = string.Format("{0}?maj={1}&min={2}&bld={3}",
                ApplicationInformation.VersionCheckUrl, 
                currentVersion.Major.ToString(),
                currentVersion.Minor.ToString(),
                currentVersion.Build.ToString());

            log.Info("Url={0}", s);
            // Appended after the log line, so the logged URL never contains the serial value.
            var serial = "&s=" + GetSerialNumber();

            s += serial;
            return s;
        }

        /// <summary>
        /// Whole days since the last check decide the query: per-session always queries, per-day
        /// needs at least 1 day, per-week at least 7 and per-month at least 30. Any other period
        /// never queries. For example, 6 days 23 hours gives Days = 6, so per-week skips. It
        /// returns whether a request was started, not whether an upgrade exists.
        /// </summary>
        public static bool QueryUpgrade(string period, DateTime lastChecked, Version currentVersion, Action upgradeAvailableHandler)
        {
            var days = (DateTime.Now - lastChecked).Days;
            var message = $"Last query was {lastChecked.ToString()} ({days.ToString()} days ago, {period}";
            var doQuery = false;

            switch (period)
            {
                case "per-session":
                    doQuery = true;
                    break;

                case "per-day":
                    doQuery = days > 0;
                    break;

                case "per-week":
                    doQuery = days > 6;
                    break;

                case "per-month":
                    doQuery = days > 29;
                    break;
            }

            if (doQuery)
            {
                message += ")";
            }
            else
            {
                message += ", no query due)";
            }
            log.Info(message);

            if (doQuery)
            {
                // Returns at once; the callback runs when the response arrives.
                HttpRequest.GetAsync(GetUrl(currentVersion), (response) => UpgradeQueryHandler(response, upgradeAvailableHandler));
            }
            return doQuery;
        }

        /// <summary>
        /// Only a positive number triggers the callback. Zero, negative or unparsable replies are
        /// silently ignored here.
        /// </summary>
        private static void UpgradeQueryHandler(string response, Action upgradeAvailableHandler)
        {
            var (newVersion, _, _) = response.SplitAt("||");

            if (int.TryParse(newVersion, out int n) && n > 0)
            {
                upgradeAvailableHandler();
            }
        }

        private static string GetSerialNumber()
        {
            var cInfo = new ContactInformation(ApplicationInformation.ApplicationName, ApplicationInformation.ApplicationKey);

            return cInfo.FranksConstant;
        }

        /// <summary>
        /// The version number is padded to three digits, e.g. 7 becomes "007", and appended to the
        /// newsletter prefix to choose the help page. The page opens only if the user answers Yes.
        /// </summary>
        private static void NewVersionAvailable(PropertiesContext propertiesContext, int number, string message, HelpPage helpPage)
        {
            message = WrapMessageWithNewLines(message);
            var units = string.Format(propertiesContext.GetName("ui.check-version-update-message"), message);

            var result = Messenger.ShowMsg(Messenger.MessageSeverity.Warning, units, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                helpPage.OpenHelpPage(propertiesContext, ApplicationInformation.NewsLetterPrefix + number.ToString("000"));
            }
        }

        private static void UsingCurrentVersion(PropertiesContext propertiesContext, string message)
        {
            message = WrapMessageWithNewLines(message);
            var units = string.Format(propertiesContext.GetName("ui.check-version-no-update-available"), message);

            Messenger.ShowMsg(Messenger.MessageSeverity.Warning, units);
        }

        private static void UsingBetaVersion()
        {
            // Unlike the other messages, this text is fixed and not looked up through the context.
            Messenger.ShowMsg(Messenger.MessageSeverity.Warning, "You are using a beta version. Check with Pat to determine if you are using the latest beta.");
        }

        private static string WrapMessageWithNewLines(string message)
        {
            // Puts two blank-line breaks on each side of the message.
            return string.Format("{0}{0}{1}{0}{0}", Environment.NewLine, message);
        }
    }
}
