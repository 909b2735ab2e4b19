/*
 * Drives an on-screen joystick: each pointer move places the inner stick within a clamped radius
 * of its start position and sends a heading angle and a 0 to 1 power to the AnimalController,
 * while Stop recenters it and sends zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JoystickController : MonoBehaviour
{
    public Transform stick; //내부 동그라미
    Vector3 axis; //조이스틱 방향
    float radius; //보이는 밑에 큰 동그라미 반지름

    Vector3 defaultCenter; //조이스틱의 원래 중앙 위치(핸들 포함)
    float angle;

    AnimalController animalController;

    public Text display;

    // Start is called before the first frame update
    void Start()
    {
        animalController = GameObject.Find("Animal Controller").GetComponent<AnimalController>();
        // Travel radius is a quarter of the base height minus a third of the stick height; power
        // reaches 1 at this distance.
        radius = GetComponent<RectTransform>().sizeDelta.y / 4 - stick.GetComponent<RectTransform>().sizeDelta.y/3;
        defaultCenter = stick.position;

    }

    private void Update()
    {

    }

    public void Move(BaseEventData data)
    {
        PointerEventData pData = data as PointerEventData;

        Vector3 Pos = pData.position;
        axis = (Pos - defaultCenter).normalized;

        float Distance = Vector3.Distance(Pos, defaultCenter);

        float power;

        // Past the radius the stick is pinned to the rim and power saturates, so a drag of twice
        // the radius still gives 1, while half the radius gives 0.5.
        if (Distance > radius)
        {
            stick.position = defaultCenter + axis * radius;
            power = 1;
        }
        else
        {
            stick.position = defaultCenter + axis * Distance;
            power = Distance / radius;
        }

        // Atan2(x, y) measures from straight up, clockwise toward +x: up gives 0, right gives 90,
        // left gives -90.
        angle = Mathf.Atan2(axis.x, axis.y) * Mathf.Rad2Deg;

        animalController.updatePlayerMove(angle, power);
    }

    public void Stop()
    {
        axis = Vector3.zero;
        stick.position = defaultCenter;

        animalController.updatePlayerMove(0,0);
    }
}
