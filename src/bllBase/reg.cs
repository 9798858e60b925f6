using System;
using System.Security.Cryptography;
using System.Text;

namespace PDFConvert.bllBase
{
    /// <summary>
    /// The licence check: the code stored in system.ini must be the code derived from this
    /// machine's code.
    /// </summary>
    public class reg
    {
        private const string RegKey = "regcode";

        public bool Is_Reg()
        {
            string code = ini_config.read_ini(RegKey, ".\\system.ini");
            return code != "" && code == get_reg_code(MachineCode());
        }

        /// <summary>
        /// The registration code that belongs to a machine code.
        /// </summary>
        public string get_reg_code(string machineCode)
        {
            return Group(Hash(machineCode + "|" + Encrypt.appProgName), 5);
        }

        public bool write_reg_code(string code)
        {
            try
            {
                new ini_config(".\\system.ini").write_ini(RegKey, code, ".\\system.ini");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The code of this machine that the user sends to get a registration code.
        /// </summary>
        internal static string MachineCode()
        {
            return Group(Hash(Environment.MachineName + "|" + Environment.ProcessorCount), 4);
        }

        private static string Hash(string text)
        {
            using (SHA1 sha = SHA1.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").Substring(0, 20);
            }
        }

        private static string Group(string hex, int size)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hex.Length; i += size)
                sb.Append(i == 0 ? "" : "-").Append(hex.Substring(i, size));
            return sb.ToString();
        }
    }
}
