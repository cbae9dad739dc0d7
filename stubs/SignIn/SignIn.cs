// Stand-in for the sign-in service behind FacebookManager: nobody signs in.
using System;
using UnityEngine;

namespace SignIn
{
    public class SignInUser
    {
        public SignInUser(string id, string name, string avatarUrl)
        {
            Id = id;
            Name = name;
            AvatarUrl = avatarUrl;
        }

        public string Id { get; }
        public string Name { get; }
        public string AvatarUrl { get; }
    }

    public static class SignInService
    {
        /// <summary>Only tests set this: the user that Login signs in. Null means every login is refused.</summary>
        public static SignInUser TestUser;

        public static void Login(Action<SignInUser> onSuccess, Action onFail)
        {
            if (TestUser == null)
            {
                Debug.Log("[SignIn] login refused: nobody signs in");
                onFail();
                return;
            }
            Debug.Log("[SignIn] signed in as " + TestUser.Name);
            onSuccess(TestUser);
        }
    }
}
