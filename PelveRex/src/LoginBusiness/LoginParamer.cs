/*
 * One login record: the account or phone the user logs in with, the password and what to do with
 * it (remember, auto login), the status to log in with, the phone's IMSI and whether this was the
 * last account used. CLoginConfig stores these in Users\user.db; the login reply adds the head
 * picture, level and signature, registration adds the validation code.
 */
namespace LoginBusiness
{
    public class LoginParamer
    {
        public int Account { get; set; }
        public string Phone { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string IMSI { get; set; } = string.Empty;
        public int Status { get; set; }
        public bool BRember { get; set; }
        public bool Auto { get; set; }
        public bool BLast { get; set; }
        public long LoginTime { get; set; }
        public byte HeadId { get; set; }
        public byte HeadType { get; set; }
        public byte Level { get; set; }
        public string StrHeart_ { get; set; }
        public string ValCode { get; set; }
    }
}
