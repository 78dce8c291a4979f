/*
 * Sends one module's error and information lines through log4net to a size-rolled file in the temp
 * folder. The first constructor call, under a static lock, builds the layout and the rolling
 * appender and attaches them to a repository of its own. Every later instance only fetches a named
 * logger from that repository. Every public call swallows exceptions, so logging problems never
 * reach the caller, and a null logger turns calls into no-ops.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Logger
{
    /// <summary>
    /// Writes errors and information of one module (named in the constructor) to the shared log file
    /// %TEMP%\TORTEZA\Logs\MessagingHelper.log, through log4net in a repository of its own
    /// </summary>
    public class ExceptionLogger
    {
        #region Members
        /// <summary>
        /// A repository of its own keeps this appender apart from any log4net configuration in the
        /// host's default repository.
        /// </summary>
        private const string REPOSITORY_NAME = "TORTEZA.Logger";
        private static readonly object m_objLock = new object();
        /// <summary>
        /// Shared by all instances so the repository is built once per process; it is set only
        /// after configuration completes without throwing.
        /// </summary>
        private static bool m_bConfigured = false;
        private ILog m_objLog = null;
        #endregion Members

        /// <summary>
        /// Full path of the log file
        /// </summary>
        public static readonly string LogFilePath = Path.Combine(Path.Combine(Path.Combine(Path.GetTempPath(), "TORTEZA"), "Logs"), "MessagingHelper.log");

        /// <summary>
        /// Creates the logger of a module; never throws (logging is then skipped)
        /// </summary>
        public ExceptionLogger(string p_strModuleName)
        {
            try
            {
                lock (m_objLock)
                {
                    if (!m_bConfigured)
                    {
                        // %exception appends the exception text after the message whenever
                        // LogError is given an exception.
                        PatternLayout f_objLayout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                        f_objLayout.ActivateOptions();
                        RollingFileAppender f_objAppender = new RollingFileAppender();
                        f_objAppender.File = LogFilePath;
                        f_objAppender.AppendToFile = true;
                        // Rolls by size: at 10MB the file is renamed and up to 5 old files are
                        // kept, while StaticLogFileName keeps writing to MessagingHelper.log
                        // itself.
                        f_objAppender.RollingStyle = RollingFileAppender.RollingMode.Size;
                        f_objAppender.MaximumFileSize = "10MB";
                        f_objAppender.MaxSizeRollBackups = 5;
                        f_objAppender.StaticLogFileName = true;
                        // MinimalLock opens the file only for each write, so several processes can
                        // share the one log file.
                        f_objAppender.LockingModel = new FileAppender.MinimalLock();
                        f_objAppender.Layout = f_objLayout;
                        f_objAppender.ActivateOptions();
                        BasicConfigurator.Configure(LogManager.CreateRepository(REPOSITORY_NAME), f_objAppender);
                        m_bConfigured = true;
                    }
                }
                m_objLog = LogManager.GetLogger(REPOSITORY_NAME, p_strModuleName);
            }
            catch (Exception)
            {
                m_objLog = null;
            }
        }

        #region Public Methods

        public void LogError(string p_strClass, string p_strMethod, Exception p_ex)
        {
            // A null exception yields a null message, which the concatenation in the four-argument
            // overload turns into empty text, giving "Class::Method : ".
            LogError(p_strClass, p_strMethod, null == p_ex ? null : p_ex.Message, p_ex);
        }

        public void LogError(string p_strClass, string p_strMethod, string p_strMessage)
        {
            LogError(p_strClass, p_strMethod, p_strMessage, null);
        }

        public void LogError(string p_strClass, string p_strMethod, string p_strMessage, Exception p_ex)
        {
            try
            {
                if (null != m_objLog)
                    m_objLog.Error(p_strClass + "::" + p_strMethod + " : " + p_strMessage, p_ex);
            }
            catch (Exception)
            {
            }
        }

        public void LogInformation(string p_strMessage)
        {
            try
            {
                if (null != m_objLog)
                    m_objLog.Info(p_strMessage);
            }
            catch (Exception)
            {
            }
        }

        #endregion Public Methods
    }
}
