/*
 * Groups the UI input fields and string copies of username and password for a login form and a
 * signup form. Both classes are marked Serializable so they can be edited as nested data in the
 * Inspector, and neither holds any logic.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RENSANIX {
    [Serializable]
    public class LoginUI {
        public InputField usernameInput;
        public InputField passwordInput;
        public string username;
        public string password;
    }

    [Serializable]
    public class SignupUI {
        public InputField usernameInput;
        public InputField passwordInput;
        public InputField confirmPasswordInput;
        public Text incorrectText;
        public string username;
        public string password;
        public string confirmPassword;
    }
}
