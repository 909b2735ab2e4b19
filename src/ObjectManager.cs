using UnityEngine;


// Player object script
public class ObjectManager : MonoBehaviour {

    AnimalController animalController; // Animal manager
    private Movement movement; // Movement scripts
    private CameraSettings camSettings; // Camera settings for players 
    private Audio audio; // Audio settings for ( roar, eat sound)
    private cam_cs cam; // The camera draggable

    
    public string animalKind; // animal name

    public int areaNum; // location of the animal, fiexed.
    /// <summary>
    /// This field hides Component.tag. getTag and killed report the inspector value, not the
    /// GameObject tag that Movement sets to "Finish".
    /// </summary>
    public string tag;

    /// <summary>
    /// Lookups are done in Awake so they are ready before any other script's Start calls into this
    /// object.
    /// </summary>
    private void Awake() {

        animalController = GameObject.Find("Animal Controller").GetComponent<AnimalController>();
        movement = transform.GetComponent<Movement>(); 
        camSettings = transform.GetComponent<CameraSettings>();
        audio = transform.GetComponent<Audio>();
    }


    void Start () { // do nothing

    }

    void Update() { // do nothing
        
    }

    /*
    * ang is the angle of difference. vScaleVal is the distance to move
    */
    public void updateMove(float ang, float vScaleVal) { // Control the speed of the character's motion
        movement.updateMove(ang, vScaleVal);
    }

    public string getTag() {
        return tag;
    }

    public string getAnimalName() {
        return animalKind;
    }

    // ? AI systems
    public void setAI(bool AI) {
        movement.AI = AI;
    }

    // Set the camera object to character's gameobject
    public void setCamera() {

        // Needs a scene object named "Main" with a cam_cs component.
        cam = GameObject.Find("Main").GetComponent<cam_cs>(); 

        // Settings are applied before the target switch, so the camera frames the new target with
        // this object's values.
        cam.setCameraSettings(camSettings.getCameraAngle(), camSettings.getCameraDistance(), camSettings.getCameraHeight());

        cam.switchTarget(transform);
        cam.targetLoaded();
    }

    /// <summary>
    /// Set as complete player, do not ask for random moving logic
    /// </summary>
    public void setAsPlayer()
    {
        // Clearing AI hands control to updateMove. Zeroing speed and turnAngle stops any leftover
        // random movement.
        movement.AI = false;
        movement.speed = 0;
        movement.turnAngle = 0;

        movement.stopWalk();
        movement.stopRun();
        movement.stopEat();
        movement.stopAttack();

    }

    public void killed() { // If animal is killed, notice the animal manager
        animalController.killed(tag, areaNum);
        
    }

    // Get animal's fiexed areanum
    public void setArea(int num) {
        areaNum = num;
    }

    public int getArea() {
        return areaNum;
    }


    // Player's action control( Attack, walk, eat, run ect...)
    public bool isAttacking() {
        return movement.isAttacking();
    }

    public void Walk(){
        movement.Walk();
    }

    public void stopWalk(){
        movement.stopWalk();
    }

    public void WalkBack(){
        movement.WalkBack();
    }

    public void stopWalkBack(){
        movement.stopWalkBack();
    }

    public void Attack(){
        // Sound only plays through this wrapper. Movement's AI logic calls Movement.Attack
        // directly and plays none.
        movement.Attack();

        audio.playSound("roar", 0.5f, true);
    }

    public void stopAttack(){
        movement.stopAttack();

        audio.stopSound();
    }

    public void Eat() {
        
        movement.Eat();
        audio.playSound("eat", 0.5f, true);
    }

    public void stopEat()
    {
        movement.stopEat();

        audio.stopSound();
    }

    public void Run(){
        movement.Run();
    }

    public void stopRun(){
        movement.stopRun();
    }

    public void rotateCharacterLeft(){
        movement.rotateCharacterLeft();
    }

    public void rotateCharacterRight(){
        movement.rotateCharacterRight();
    }

    public void endRotateLeft(){
        movement.endRotateLeft();
    }

    public void endRotateRight(){
        movement.endRotateRight();
    }
}
