// Stand-in for the Easy Touch on-screen joystick (ETCJoystick): the host or a test sets the axis values.
public class ETCJoystick
{
    public ETCAxis axisX = new ETCAxis(), axisY = new ETCAxis();
}

public class ETCAxis
{
    public float axisValue;
}
