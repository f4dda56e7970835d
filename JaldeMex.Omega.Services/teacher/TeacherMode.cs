using JaldeMex.Omega.Common.Toolkit;

namespace teacher
{
    /// <summary>
    /// Teacher mode of the application (shown when the user's preferences ask for it)
    /// </summary>
    public class TeacherMode : NotifyPropertyChangedBase
    {
        private bool isTeacher;

        public static TeacherMode Instance { get; } = new TeacherMode();

        public bool IsTeacher
        {
            get => isTeacher;
            set
            {
                isTeacher = value;
                OnPropertyChanged("IsTeacher");
            }
        }
    }
}
