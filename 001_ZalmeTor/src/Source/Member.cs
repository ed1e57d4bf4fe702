/*
 * Holds an integer ID with a name; the default constructor gives ID zero and a non-null Name.
 */
namespace ZalmeTor.Source
{
    public class Member
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public Member()
        {
            ID = 0; Name = "";
        }
        public Member(int id, string name)
        {
            ID = id; Name = name;
        }
    }
}
