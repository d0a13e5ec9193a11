using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns a Vector2 input callback into Performed events, either once per change or repeated while
/// the input is held. Perform filters out unchanged values. A non-zero value starts at most one
/// repeat loop, and a zero value or disabling the asset cancels it through the shared token source.
/// </summary>
[CreateAssetMenu(fileName = "InputActionVector2", menuName = "BrataVia/Input/Actions/Vector 2")]
public class InputActionVector2 : ScriptableObject
{
	public delegate void InputActionVector2EventHandler(InputActionVector2 inputAction, Vector2 value, bool valueChanged);

	[SerializeField]
	private bool _isRepeatable;

	[SerializeField]
	private float _repeatDelay = 0.3f;

	[SerializeField]
	private float _repeatInterval = 0.15f;

	private CancellationTokenSource _cancellationTokenSource;

	private Vector2 _previousValue;

	public bool IsEnabled { get; set; } = true;

	public event InputActionVector2EventHandler Performed;

	public void Perform(InputAction.CallbackContext context)
	{
		Vector2 vector = context.ReadValue<Vector2>();
		// Acts only on a change while enabled. With repeat on, a direction change while held
		// starts no second loop; the running loop reads the new value from the context.
		if (IsEnabled && vector != _previousValue)
		{
			if (vector != Vector2.zero)
			{
				if (_isRepeatable)
				{
					if (_cancellationTokenSource == null)
					{
						PerformRepeatableAsync(context, vector);
					}
				}
				else
				{
					PerformOnce(vector);
				}
			}
			else
			{
				_cancellationTokenSource?.Cancel();
			}
		}
		// Updated even when disabled, so after re-enabling, a value that is still held does not
		// fire until it changes.
		_previousValue = vector;
	}

	private void OnDisable()
	{
		_cancellationTokenSource?.Cancel();
	}

	private void PerformOnce(Vector2 value)
	{
		this.Performed?.Invoke(this, value, valueChanged: true);
	}

	/// <summary>
	/// Fire-and-forget loop that fires immediately, waits _repeatDelay of unscaled time, then fires
	/// every _repeatInterval while the input stays non-zero. With the defaults, a one-second hold
	/// fires near 0, 0.3, 0.45, 0.6, 0.75 and 0.9 seconds.
	/// </summary>
	private async void PerformRepeatableAsync(InputAction.CallbackContext context, Vector2 value)
	{
		PerformOnce(value);
		_cancellationTokenSource = new CancellationTokenSource();
		// SuppressCancellationThrow turns a cancel into a normal return, and the loop condition
		// then sees the cancellation and stops.
		await UniTask.WaitForSeconds(_repeatDelay, ignoreTimeScale: true, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
		while (context.ReadValue<Vector2>() != Vector2.zero && !_cancellationTokenSource.IsCancellationRequested)
		{
			this.Performed?.Invoke(this, context.ReadValue<Vector2>(), valueChanged: true);
			await UniTask.WaitForSeconds(_repeatInterval, ignoreTimeScale: true, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
		}
		// Clearing the source lets the next non-zero input start a new loop.
		_cancellationTokenSource = null;
	}
}
