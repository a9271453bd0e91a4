// Stand-in for the program's hidden strings and its start call. The first commit reads every
// string of the source chooser through a lookup whose table is not part of it; this stand-in
// decodes nothing and returns an empty string for every id, and the start call does nothing.
namespace TalraLio
{
    public static class HiddenStrings
    {
        // hidden string lookup
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string Get(int id)
        {
            return "";
        }
    }
}

namespace dlLXGsmMCUmDqYTcje
{
    public static class QJfGhrKrn6NOixhZ7C
    {
        // start call
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void rJaqlSvzm6Io9()
        {
        }
    }
}
