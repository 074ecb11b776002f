/*
 * Drives one letter tile: a Button whose child Text shows either its correct character,
 * nativecharacter, or the character the user entered, kept in userchar. Start caches the first
 * child Text in currenttext. changetext, ChangeTextToCustomColor and changeFontColorToWhite fetch
 * the Text again, while changeTextColor, changetoinvisible, changetovisible, showText and
 * solveInputBox use the cached one and throw if none is set. changetoinvisible blanks the text and
 * makes the Button non-interactable, and changetovisible reactivates the object and restores the
 * character, the normal sprite and interactivity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PrefabClass : MonoBehaviour 
{  
	public int number;
	private GameObject go;
	public GameObject connectedGo;
	public bool visible = true;
	public bool enabled = true;
	public bool inputorkey;
	public string nativecharacter;
	public string userchar;
	public char Connectedcharacter;
	public PrefabClass connectedClass;
	public PrefabClass permenentconnection;
	private Text currenttext;
	private Text connectedtext;
	public bool connected;
	private TextMesh fontColor;
	private Sprite backGroundSprite;
	public Sprite invisibleSprite;
	public Sprite normalBackgroundSprite;

	// Use this for initialization
	void Start () 
	{
		// Caches the first child Text; methods called before Start runs must use settextref or
		// fetch it themselves.
		currenttext = gameObject.GetComponentInChildren<Text>();
		SetCurrentTextBestFit ();
	}

	public void changeFontColorToWhite(){
		currenttext = gameObject.GetComponentInChildren<Text>();

		// Stores any TextMesh found on the Text's object in fontColor; the result may be null.
		fontColor = currenttext.transform.GetComponent<TextMesh> ();
		currenttext.resizeTextForBestFit = true;
	}

	public void setreference(GameObject gotemp)
	{
		go = gotemp;
	}

	public void changeTextColor(Color color){
		currenttext.color = color;
	}
	
	public void ChangeTextToCustomColor(Color32  color){
		// Does nothing if the tile has no child Text.
		currenttext = gameObject.GetComponentInChildren<Text>();
		if (currenttext != null) {
			currenttext.color = color;
		}
	}

	public void setNormalBackground(Sprite sprite){
		normalBackgroundSprite = sprite;
	}


	public void changeToNormalBackground(){
		gameObject.GetComponentInChildren<Image>().sprite = normalBackgroundSprite;
	}
	//sets the text reference.
	public void settextref(Text t){
		currenttext = t;
	}
	//destroys the prefab.
	public void destroyprefab()
	{
		// Destroys the object passed to setreference along with this tile.
		Destroy(go); 
		Destroy(gameObject);
	}

	public void changetoinvisible()
	{
		visible = false;

		if(invisibleSprite!=null)
			Debug.Log("bnack ground is null");
		else
			Debug.Log("bnack ground is null");
		
		currenttext.text = "";
		gameObject.GetComponent<Button> ().interactable = false;
	}

	//changes the values of the prefabs.
	public void changetovisible()
	{
		visible = true;
		// Activating the object first lets this undo setActiveFalse as well as changetoinvisible.
		gameObject.SetActive (true);
		gameObject.GetComponentInChildren<Image>().sprite = normalBackgroundSprite;
		currenttext.text = nativecharacter;
		changeToNormalBackground ();
		gameObject.GetComponent<Button> ().interactable = true;
	}

	public void setActiveTrue(){
		gameObject.SetActive (true);
	}

	public void setActiveFalse(){
		gameObject.SetActive (false);
	}


	public void inActivate(){
		// Disables the Button component itself; isActive reads interactable instead, so this call
		// does not change its result.
		gameObject.GetComponent<Button>().enabled = false;
	}

	public void Activate(){
		gameObject.GetComponent<Button>().enabled = true;
	}

	
	public void setReferenceNormalBackground(Sprite sprite){
		normalBackgroundSprite = sprite;
	}

	public void setReferenceInvisibleBackground(Sprite sprite){
		invisibleSprite = sprite;
	}

	public bool isActive()
	{
		return gameObject.GetComponent<Button>().interactable;
	}
	//shows the native text of a prefab.
	public void showText()
	{
		currenttext.text = nativecharacter;
		// Both the shown text and userchar end up equal to nativecharacter.
		userchar = nativecharacter;

	}
	//get reference of the connected prefab.
	public void setRefClass(PrefabClass pclass)
	{
		connectedClass = pclass;
	}

	//plays an animation of a GameObject
	public void PlayJumpAnimation(PrefabClass objPre){
		// Acts on objPre, not on this tile; objPre needs an Animation component holding a clip
		// with this name.
		var anim = objPre.GetComponent<Animation>();
		anim.Play("JumpAnimation_4");
		objPre.setActiveTrue ();
	}
			
	public void changeBackGroundSprite(Sprite sprite)
	{
	}

	public void changeReferencedtext(Text text){
		connectedtext = text;
	}

	public void setnativetextchar(string c){
		nativecharacter = c;
	}

	public void setreferencedtextChar(string c)
	{
		// Sets nativecharacter, the same as setnativetextchar.
		nativecharacter = c;
	}

	public void changeWidth(RectTransform rectTransform, float width){
		rectTransform.SetWidth(width);
	}

	public void changetext(string c){
		currenttext = gameObject.GetComponentInChildren<Text>();

		// Shows c and records it as userchar in one step.
		userchar = currenttext.text = c;
	}

	public void solveInputBox(){
		currenttext.text = nativecharacter;
		userchar = nativecharacter;
	}

	private void SetCurrentTextBestFit(){
		if (currenttext != null) {
			currenttext.resizeTextForBestFit = true;
		}
	}
}
