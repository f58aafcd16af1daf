using UnityEngine;

/// <summary>
/// Plays a random lightning animation every 3 to 5 seconds; the wait restarts only when the clip's
/// OnAnimationComplete event fires.
/// </summary>
public class LIghtningAnimatorScript : MonoBehaviour {

	// Аниматор ивента
	private Animator animator;

	// значения задержки
	private float delay;
	private float randomDelayMin = 3f;
	private float randomDelayMax = 5f;
	private float timestamp;

	private STATUS status = STATUS.waiting;

	private enum STATUS{animation,waiting,idle};

	// Старт событий ожидания рандомных анимаций
	void Start () {
		animator = this.GetComponent<Animator>();
	}

	// Обновление времени
	void Update () {
		// если в фазе ожидания и вышел таймер - запускает следующую рандомную анимацию
		if(status == STATUS.waiting && Time.time - timestamp >= delay){
			StartRandomAnimation();
		}
	}

	// запуск рандомной анимации молнии
	void StartRandomAnimation(){
		status = STATUS.animation;

		// Integer Random.Range excludes 5, so values are 0 to 4 and the default case handles 4.
		int rnd = Random.Range(0,5);

		switch(rnd){
		case 0:
			animator.SetTrigger("SINGLE_BLUE");
			break;
		case 1:
			animator.SetTrigger("SINGLE_RED");
			break;
		case 2:
			animator.SetTrigger("BRBBR");
			break;
		case 3:
			animator.SetTrigger("RRBBB");
			break;
		default:
			animator.SetTrigger("RR2B");
			break;
		}
	}

	// запустить ожидание случайной анимации
	void StartWaiting(){
		status = STATUS.waiting;
		delay = Random.Range(randomDelayMin,randomDelayMax);
		timestamp = Time.time;
	}

	// старт ожидания рандомной анимации при включении объекта
	void OnEnable(){
		StartWaiting();
	}

	// событие при окончании анимации
	void OnAnimationComplete(){
		StartWaiting();
	}
}
