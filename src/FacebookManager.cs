using System;
using SignIn;
using UnityEngine;

/// <summary>
/// Persistent singleton over the sign-in service: a successful login fills the user's id, name and
/// avatar in UserObject.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookManager _facebook;

    private void Awake()
    {
        if (_facebook == null)
        {
            DontDestroyOnLoad(this.gameObject);
            _facebook = this;
        }
        else if (_facebook != this)
        {
            Destroy(gameObject);
        }
    }

    public void LoginFacebook(Action onSuccess, Action onFail)
    {
        SignInService.Login(user =>
        {
            UserObject.idFace = user.Id;
            UserObject.nameFace = user.Name;
            UserObject.urlAvatar = user.AvatarUrl;
            UserObject.isLogin = true;
            if (onSuccess != null)
            {
                onSuccess();
            }
        }, () =>
        {
            if (onFail != null)
            {
                onFail();
            }
        });
    }
}
