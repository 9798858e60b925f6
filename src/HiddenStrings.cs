// The obfuscator's string tables and start-up call, kept only so that the code compiles. The
// strings stay hidden: each table returns its key unchanged as text, and the start-up call does
// nothing. Nothing here decodes anything.
namespace PDFConvert.WinForm
{
    public static class fRetSql
    {
        public static string ToDString(int key)
        {
            return key.ToString();
        }
    }

    public static class Con
    {
        public static string Msg(string id)
        {
            return id;
        }
    }
}

namespace PRyNfW6mjuaTGj2S0j
{
    public static class x2e4SAFyXo7xT4t2H1
    {
        public static string x18ZyIKtY(int key)
        {
            return key.ToString();
        }
    }
}

namespace LOES243EbYKmKmg9PG
{
    public static class GnrIWmdSCJyrvlrpKd
    {
        public static void pqRx9nrzcfaN8()
        {
        }
    }
}
