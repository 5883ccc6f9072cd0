using UnityEngine;

public class EventCamera : MonoBehaviour
{
    //싱글톤에 의한 인스턴스 캐싱
    private static EventCamera _instance = null;

    //인스턴스 접근 프로퍼티
    public static EventCamera instance
    {
        // Falls back to a scene search when nothing is cached yet, and returns null, with an error
        // logged, if none exists.
        get
        {
            //만약 인스턴스가 없다면
            if (_instance == null)
            {
                //씬에서 검색
                _instance = FindObjectOfType(typeof(EventCamera)) as EventCamera;

                //그래도 없다면 에러 표시
                if (_instance == null)
                {
                    Debug.LogError("[EventCamera] Can't Find -" + typeof(EventCamera));
                }
            }

            //인스턴스가 있다면 즉시 반환
            return _instance;
        }
    }

    /// <summary>
    /// Goes through instance so the cache is filled before the object hides itself.
    /// </summary>
    void Awake()
    {
        //초기화
        instance.SetActive(false);
    }

    /// <summary>
    /// Does nothing until the cache is set, even when called on a live component.
    /// </summary>
    public void SetActive(bool isActive)
    {
        //인스턴스 없으면 return
        if (_instance == null)
        {
            return;
        }

        gameObject.SetActive(isActive);
    }
}
