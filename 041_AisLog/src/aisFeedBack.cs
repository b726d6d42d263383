/*
 * Returns a fixed pair of feedback contact addresses as a new array on each read.
 */
namespace AisLog
{
    public class aisFeedBack
    {
        public static string[] Adresses
        { get { return new string[] {
                "developer@mail.example",
                "support@university.example" }; } }
    }
    
}
