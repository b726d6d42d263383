/*
 * A user record whose Name and ToString give the non-empty FName and LName joined by a space, or
 * UserID when both are empty.
 */
using System.Linq;
using System.Data;
using System.Xml.Serialization;

using AisModuleCore;

namespace MelmeLix
{
    public class dgUser
    {
        public long KeyID { get; set; }
        public string UserID { get; set; }
        public string FName { get; set; }
        public string LName { get; set; }

        public string Name => string.IsNullOrEmpty(string.Join(" ", new string[] { FName, LName }.Where(i => !string.IsNullOrEmpty(i)))) ? UserID : string.Join(" ", new string[] { FName, LName }.Where(i => !string.IsNullOrEmpty(i)));

        public override string ToString() => Name;
    }
}
