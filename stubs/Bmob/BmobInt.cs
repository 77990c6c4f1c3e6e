// Stand-in for the Bmob cloud SDK's typed integer column: set from an int, read with Get(); a column left null is not sent.
namespace cn.bmob.io
{
    public sealed class BmobInt
    {
        private readonly int _value;

        public BmobInt(int value)
        {
            _value = value;
        }

        public int Get()
        {
            return _value;
        }

        public static implicit operator BmobInt(int value)
        {
            return new BmobInt(value);
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
