// Placeholder shader: it passes the texture through and declares what the game sets.
sampler s0;

float4 PixelShaderFunction(float2 coords : TEXCOORD0) : COLOR0
{
    return tex2D(s0, coords);
}

technique Technique1
{
    pass Pass0
    {
        PixelShader = compile ps_2_0 PixelShaderFunction();
    }
}
