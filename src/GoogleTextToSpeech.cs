using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
public class GoogleTextToSpeech : MonoBehaviour {
	
	public static string words="hi";
	
	IEnumerator Start () {
	
		// Runs of whitespace become one %20 and reserved characters are escaped, so the words fit in
		// the query string.
		Regex rgx = new Regex(@"\s+");
		string result = Uri.EscapeDataString(rgx.Replace(words, " "));
		
		string url ="http://translate.google.com/translate_tts?tl=en&q="+result;
		// Start is a coroutine, so yielding the request waits for the download to finish; the
		// response is not read afterwards.
		WWW www = new WWW(url);
		yield return www;
    }
}
