/*
 * A serializable data holder for a user's Name, Family, Country, Mobile and Email, all kept as
 * plain strings, with no behavior.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

namespace ZalmeTor.Source
{
    [Serializable]
    public class UserInfo
    {
        public string Name { get; set; }
        public string Family { get; set; }
        public string Country { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }
}
