/*
 * Application exception that carries a message ID and an exit code along with the message text, so
 * handlers can report the ID and end the process with that code.
 */
using System;

namespace Jp.Velrivan.Checker.Common.Util
{
    /// <summary>
    /// 例外の種類を表すクラス。
    /// </summary>
    public class VelriVanException : Exception
    {
        private int exitCode;
        private string messageId;
        public int ExitCode
        {
            get
            {
                return exitCode;
            }
            set
            {
                this.exitCode = value;
            }
        }
        public string MessageId
        {
            get
            {
                return messageId;
            }
            set
            {
                this.messageId = value;
            }
        }
        public VelriVanException(string messageId, string message, int exitCode):base(message)
        {
            this.exitCode = exitCode;
            this.messageId = messageId;
        }

        /// <summary>
        /// Without an explicit exit code the value is 0; ErrConfXMLReader, by contrast, passes 2.
        /// </summary>
        public VelriVanException(string messageId,string message) : base(message)
        {
            this.exitCode = 0;
            this.messageId = messageId;
        }
    }
}
