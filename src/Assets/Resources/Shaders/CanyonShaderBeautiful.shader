Shader "CanyonShaderBeautiful" {}
