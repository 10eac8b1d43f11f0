/*
 * Boot scene: Awake hides the main canvas and camera. Start resets "lastLevel" and starts menu
 * music. After 0.1 s init shows them and undims. After 5 s loaded dims again, and loaded_ clears
 * the static LOADER and loads "MENU".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pLoader : MonoBehaviour
{
	public GameObject mainCanvas;
	public GameObject mainCamera;
	public static pLoader LOADER;

	private bool debugFirstStart = false;

	private void Awake()
	{
		LOADER = this;
		
		mainCanvas.SetActive(false);
		mainCamera.SetActive(false);
	}
	
	// Init
	private void Start()
	{
		if (debugFirstStart == true) // DEBUG!
		{
			pSaver.saver().clearAll();
		}

		pSaver.saver().saveInt("lastLevel", 0); // BETA!

		Invoke("init", 0.1f);
		Invoke("loaded", 5);

		pMedia.media().playMusic("mMenu1"); // BETA!
	}
	
	// Start main scene
	private void init()
	{
		mainCanvas.SetActive(true);
		mainCamera.SetActive(true);

		pDim.DIM.unDim(false);
	}
	
	// Loaded
	private void loaded()
	{
		// loaded_ is handed to pDim as the callback for this dim.
		pDim.DIM.startDim(loaded_, false, true);
	}
	
	// Loaded
	private void loaded_()
	{
		LOADER = null;

		SceneManager.LoadScene("MENU");
	}
}
