using UnityEngine;
using System.Collections;

/// <summary>
/// Inicia configurações do aplicativo e do menu principal e permite se
/// mover pelas opções de menu (sem animação).
/// </summary>
public class MenuController : MonoBehaviour
{
	/// <summary>
	/// Elementos de GameObject que definem as posições de camera possíveis na tela
	/// de menu.
	/// </summary>
	public Transform[] camOrientations;

	private FollowCam followCam;
	
	public NavigationManager navigationManager;

	/// <summary>
	/// Inicializa o GameManager e as configurações de taxa de quadros, entrada
	/// e tempo, e obtém a câmera do menu.
	/// </summary>
	void Awake()
	{
		GameManager.Initialize();
		
		Application.targetFrameRate = 60;
		// Single touch and no mouse emulation, so touch and mouse paths in the game do not both
		// fire for one finger.
		Input.multiTouchEnabled = false;
		Input.simulateMouseWithTouches = false;
		// Resets time scale in case a previous scene left it paused or slowed.
		Time.timeScale = 1f;

		followCam = Camera.main.GetComponent<FollowCam>();
	}

	void Start()
	{
		StartCoroutine(LoadProducts(1f));

	}

	/// <summary>
	/// Move para outra posição de camera
	/// <param name="index">index na lista de posições de camera.</param> 
	/// </summary>
	public void MoveCam(int index)
	{
		// Out-of-range indexes are ignored rather than throwing.
		if(index < 0 || index >= camOrientations.Length)
			return;

		followCam.SetTarget(camOrientations[index]);
		followCam.enabled = true;
	}

	//Efeitos sonoros da tela de menu principal
	public void PlayClickSFX() {
		SoundManager.PlayCappedSFX ("ButtonClick", "UI", float.MaxValue, float.MaxValue, Vector3.zero);
	}
	
	//Efeitos sonoros da tela da loja
	public void PlaySelectSFX() {
		SoundManager.PlayCappedSFX ("ButtonSelect", "UI", float.MaxValue, float.MaxValue, Vector3.zero);
	}

	public void PlayNextSFX() {
		SoundManager.PlayCappedSFX ("ButtonNext", "UI", float.MaxValue, float.MaxValue, Vector3.zero);
	}	
	
	IEnumerator LoadProducts(float delay){
		// Delay lets the first menu frame settle before ad and store work start.
		yield return new WaitForSeconds(delay);
		
		// Pré-carrega um anúncio intersticial do AdMob
		AdMobManager.LoadInterstitialAd();
		
		PurchasableProduct product = GameManager.purchasableProducts[GameManager.IAPKeyPremiumBundle];
		// The bundle offer shows every tenth completed game for non-owners; otherwise a banner is
		// shown, never both.
		if(!product.IsOwned() && GameManager.gamesCompleted > 0 &&
		   GameManager.gamesCompleted % 10 == 0)
		{
			navigationManager.ShowDialog(PremiumBundleUI.ID);
		}else{

			//Carrega o banner da propaganda do AdMob no canto inferior direito da tela
			AdMobManager.ShowBannerAd(TextAnchor.LowerRight, GADBannerSize.BANNER);
		}
	}
}
