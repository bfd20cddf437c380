/*
 * Floating text popup for a score or message that keeps growing and, after fadeTime, fades out and
 * destroys itself. Begin sets the text and start time and must be called before it animates; it
 * finds GameController itself because it is called right after Instantiate, before Start has run.
 */
using UnityEngine;

public class PointsController : MonoBehaviour {
    public float fadeTime = 0.4f;
    private float spawnTime;
    private bool initialized = false;
    public float scaleModifier = 0.5f;
    public float fadeSpeedModifier = 1f;

    private GameController gameController;

    void Start () {
        gameController = (GameController)FindObjectOfType(typeof(GameController));
    }

    void Update () {
        if(!initialized || gameController.gameState == GameController.GameState.Paused) return;
        //Fade Over Time
        if(gameController.gameTime > spawnTime + fadeTime) {
            Color32 newColor = GetComponent<TextMesh>().color;
            // Alpha drops about 355 times fadeSpeedModifier per second, at least 1 per frame.
            // Example: at 60 fps that is 6 per frame, so full alpha fades in about 43 frames.
            float transparencyChange = 355f * Time.deltaTime * fadeSpeedModifier;
            int transparencyChangeRounded = Mathf.RoundToInt(transparencyChange);
            if(transparencyChangeRounded < 1) transparencyChangeRounded = 1;
            int transparency = newColor.a - transparencyChangeRounded;
            if(transparency < 2) {
                Destroy(gameObject);
            }
            newColor.a = (byte)transparency;
            GetComponent<TextMesh>().color = newColor;
        }

        //Scale Over Time
        float scaleChange = scaleModifier * Time.deltaTime;
        transform.localScale += new Vector3(scaleChange, scaleChange, scaleChange);
    }

    public void Begin(string score, bool superSize) {
        if(gameController == null) gameController = (GameController)FindObjectOfType(typeof(GameController));
        // superSize makes the popup 1.6 times larger before it starts growing.
        if(superSize) transform.localScale *= 1.6f;
        GetComponent<TextMesh>().text = score;
        spawnTime = gameController.gameTime;
        initialized = true;
    }
}
