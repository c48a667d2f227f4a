/*
 * Shows queued messages one at a time. The head of the queue is the one on screen, so show only
 * sets the text when the queue was empty. Closing dequeues the head and shows the next message, or
 * hides the box when none remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour {
	public GameObject fade;
	public Text txtMsg;
	private Queue<string> messages = new Queue<string>();

	public void show(string msg){
		if (messages.Count == 0) {
			fade.SetActive (true);
			gameObject.SetActive(true);
			txtMsg.text = msg;
		}
		messages.Enqueue (msg);
	}

	public void onBtnClose(){
		SoundPlayer.sound.click ();
		// Expects at least one queued message, because Queue.Dequeue throws on an empty queue.
		messages.Dequeue ();
		if (messages.Count > 0) {
			string msg = messages.Peek ();
			txtMsg.text = msg;
		} else {
			fade.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}
