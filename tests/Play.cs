using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    // Drives the host as a person would, with the saved preferences of a fresh device.
    public abstract class Play
    {
        protected readonly StringWriter m_Output = new StringWriter();
        readonly Host m_Host;

        protected Play()
        {
            PlayerPrefs.s_Values.Clear();
            UnityEngine.Random.InitState(7);
            m_Host = new Host(m_Output);
        }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines) m_Host.Execute(line);
        }

        protected static string Text(string path) => Host.Find(path).GetComponent<Text>().text;

        protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

        protected static bool Shown(string path) => Host.Find(path).activeInHierarchy;
    }
}
