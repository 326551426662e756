// Stand-in for HOTween's ABSTweenComponent: the shared base of tweens and sequences, run on game time.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponent
	{
		/// <summary>Number of times it plays (-1 forever).</summary>
		public int loops { get; set; } = 1;

		internal object id;
		internal TweenDelegate.TweenCallback onComplete;
		internal float elapsed;
		internal bool isPaused = true;
		internal bool isComplete;
		internal bool isKilled;

		/// <summary>Length of one loop in seconds.</summary>
		internal abstract float Duration { get; }

		/// <summary>Puts every target at time t of the current loop.</summary>
		internal abstract void GoTo(float t);

		/// <summary>Back to the start of a loop, as a restart loop does.</summary>
		internal virtual void Rewind() { }

		public void Play()
		{
			if (isKilled || isComplete) return;
			isPaused = false;
			HOTween.Add(this);
		}

		public void Kill()
		{
			isKilled = true;
			HOTween.Remove(this);
		}

		/// <summary>Advances by dt seconds; true once every loop has played.</summary>
		internal bool Advance(float dt)
		{
			if (isKilled || isComplete) return true;
			if (isPaused) return false;
			elapsed += dt;
			float d = Duration;
			int loop = d > 0 ? (int)(elapsed / d) : int.MaxValue;
			if (loops < 0 || loop < loops)
			{
				if (loop > (int)((elapsed - dt) / d)) { GoTo(d); Rewind(); }
				GoTo(elapsed - loop * d);
				return false;
			}
			Complete();
			return true;
		}

		/// <summary>Goes to the end, calls the completion callback once.</summary>
		internal void Complete()
		{
			if (isKilled || isComplete) return;
			GoTo(Duration);
			isComplete = true;
			HOTween.Remove(this);
			if (onComplete != null) onComplete();
		}
	}
}
