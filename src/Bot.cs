/*
 * Drives one pooled bot. MakeReferences must run first, setting the lane, speed, damage and the x
 * of the four lanes; BotManager then calls MoveBot on each update. While moving, the bot checks
 * for another bot ahead and tweens to a neighbouring lane, and once it leaves the z range it
 * raises the enemy-destroyed event and removes itself. BotHit plays an explosion and knock-away
 * tweens and returns the damage.
 */
using UnityEngine;

public class Bot : MonoBehaviour {

    Transform currentBot;
    float botSpeed;
    float relativeSpeed;
    float[] availablePoz;
    int currentLine;
    bool changingLine;
    float damage;
    bool wasHit = false;
    
    public void MakeReferences(int line, float poz1, float poz2, float poz3, float poz4) {
        currentLine = line;
        currentBot = transform;
        botSpeed = ProjectReferences.maxLevelSpeed/2;
        damage = 1;
        GetComponent<Collider>().enabled = true;
        availablePoz = new float[4];
        availablePoz[0] = poz1;
        availablePoz[1] = poz2;
        availablePoz[2] = poz3;
        availablePoz[3] = poz4;
    }
    
    /// <summary>
    /// Moves the bot towards the player
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void MoveBot(float speed) {
        if(!changingLine) {
            Debug.DrawLine(currentBot.position, new Vector3(currentBot.position.x, currentBot.position.y, currentBot.position.z+5));
            // Looks 10 units ahead on the Boti layer; changingLine stops further checks until the
            // tween callback ChangingLineComplete clears it.
            if(Physics.Linecast(currentBot.position, new Vector3(currentBot.position.x, currentBot.position.y, currentBot.position.z+10), 1<<LayerMask.NameToLayer("Boti"))) {
                changingLine = true;
                ChangeLine();
            }
        }
        if(LevelManager.showTutorial1) {
            // Road speed minus the bot's own per-frame speed. Example: maxLevelSpeed 40, deltaTime
            // 0.02, speed 1 gives 1 - 20·0.02 = 0.6 normally and 1 - 5·0.02 = 0.9 in the first
            // tutorial; a negative result moves the bot forward.
            relativeSpeed = speed - ProjectReferences.maxLevelSpeed/8*Time.deltaTime;
        }else {
            relativeSpeed = speed - botSpeed*Time.deltaTime;
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - relativeSpeed);
        if(transform.position.z < -100 || transform.position.z > 85) {
            // Destroy(this) removes only this component; BotManager deactivates the GameObject
            // through the event and adds a new Bot on the next spawn.
            GeneralEvents.DestroyEnemy(this.gameObject);
            Destroy(this);
        }
    }
    
    /// <summary>
    /// Changes the bot's line randomly
    /// </summary>
    void ChangeLine() {
        // Edge lanes 0 and 3 can only move inward, and inner lanes go left or right with equal
        // chance, so currentLine stays within the four availablePoz entries.
        if(currentLine == 3) {
            currentLine--;
        }
        else if(currentLine == 0) {
            currentLine = 1;
        }
        else {
            if(Random.Range(0.0f, 1.0f) < 0.5f) {
                currentLine++;
            }
            else {
                currentLine--;
            }
        }
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", currentBot.gameObject, availablePoz[currentLine], currentBot.position.y, currentBot.position.z, 0.2f, iTween.EaseType.easeOutQuint, false, "ChangingLineComplete", gameObject, 0, "");
    }
    
    void ChangingLineComplete() {
        changingLine = false;
    }
    
    public float BotHit() {
        if(LevelManager.showTutorial) {
            LevelManager.nrOfCars++;
            if(LevelManager.nrOfCars > 0 && LevelManager.showTutorial1) {
                LevelManager.showTutorial1 = false;
                LevelManager.showTutorial2 = true;
                // show reverse tutorial
                ProjectReferences.InGameInterfaceRef.ShowTutorial(TextManager.GetText(TextIds.tutorialMessage2_id));
            }
        }
        wasHit = true;
        // The int overload gives -5 to 4. Example: -4 with relativeSpeed 0.6 gives rotate
        // arguments 0, -0.6, -1.2 and a move to x -4.
        float randomDirection = Random.Range(-5, 5);
        ProjectReferences.ExplosionManagerRef.AddSmallExplosion(currentBot.transform.position);
        ProjectReferences.CustomTweenRef.CustomTweenType("RotateBy", gameObject, 0, -relativeSpeed, randomDirection/2*relativeSpeed, 1.0f, iTween.EaseType.easeOutQuad, false, "OnCompleteTween", null, 0, "");
        ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, randomDirection, 30, -55, 2.0f, iTween.EaseType.easeOutExpo, false, "OnCompleteTween", null, 0, "");
        return damage;
    }
}
