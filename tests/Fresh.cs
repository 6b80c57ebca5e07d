using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start as the example starts, driven by its commands and read back from the objects.
/// </summary>
public abstract class Fresh
{
	protected StringWriter output;

	protected Fresh() => Start();

	protected void Start(bool keepPrefs = false, string language = "en-US") {
		Engine.Reset();
		SoundManagerScript.instance = null;
		GameDataManager.instance = null;
		LocalizationManager.instance = null;
		if(!keepPrefs) {
			File.Delete(PlayerPrefs.file);
		}
		CultureInfo.CurrentUICulture = new CultureInfo(language);
		Console.SetOut(output = new StringWriter());
		Program.Start();
	}

	protected static void Do(params string[] commands) {
		foreach(var c in commands) {
			Program.Command(c);
		}
	}

	protected static GameObject Find(string name) => Program.Find(name, false);

	protected static T Get<T>(string name) => Find(name).GetComponent<T>();

	protected static bool On(string name) => Find(name).activeInHierarchy;

	protected static string Text(GameObject go) => go.GetComponent<TextMeshProUGUI>().text;

	/// <summary>
	/// The answers' buttons whose number is (or is not) the sum asked.
	/// </summary>
	protected static string[] Answers(bool right) {
		var q = Text(Find("Question")).Split(' ');
		var sum = (int.Parse(q[0]) + int.Parse(q[2])).ToString();
		return new[] { "b1", "b2", "b3" }.Where(b => (Text(Find(b).transform.GetChild(0).gameObject) == sum) == right).ToArray();
	}

	/// <summary>
	/// Opens the parental lock with a button and answers it.
	/// </summary>
	protected static void Unlock(string button, bool right = true) {
		Do("click " + button, "wait 1");
		Do("click " + Answers(right)[0], "wait 1");
	}
}
