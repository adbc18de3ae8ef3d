// Stand-in for the hidden-string lookups that the files call (the program's own string table,
// which stays hidden). It decodes nothing: a lookup hands back the id's decimal text, so each
// value stays distinct and the code around it runs; the init call does nothing.
namespace r52AZ4E1WZbmr1IE47
{
    public static class WuJjrDpeSTI4RPCdNa
    {
        public static object D0ZaT7Tjlr(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace YiXFJwlx5CFIL8qJAp
{
    public static class x4MdXmsWAHBM5QlwE3
    {
        public static void rUqH5DgzZn4cS()
        {
        }
    }
}
